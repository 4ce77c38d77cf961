/*
 * Draws a guide path of pooled two-segment lines: one from the dragon to the first food, and one
 * between each pair of consecutive foods. Line objects move between an active list, kept in the
 * order they were added, and an inactive pool. Each food spawn adds a line joining the last two
 * foods. Each food eaten retires the oldest active line, so the list behaves as a queue that
 * follows the food chain. LateUpdate keeps the dragon line attached every frame. Game state
 * changes hide everything, show the dragon line after a delay at game start, or rebuild the whole
 * chain shortly after a revive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PathIndicatorAlways : MonoBehaviour
{
    public LineHolderObject lineHolderPrefab;

    public float afterGameStartVisibleTime = 4.0f;
    public float afterReviveRecalculateTime = 0.5f;

    private LineHolderObject dragonToFirstFoodLine;
    /// <summary>
    /// Front of this list is the line added earliest, which OnFoodEaten retires first.
    /// </summary>
    private LinkedList<LineHolderObject> activeLines = new LinkedList<LineHolderObject>();
    private LinkedList<LineHolderObject> inactiveLines = new LinkedList<LineHolderObject>();


    public void Awake()
    {
        // The dragon line lives outside the pool and is never moved into either list.
        dragonToFirstFoodLine = Instantiate(lineHolderPrefab) as LineHolderObject;
        dragonToFirstFoodLine.transform.parent = transform;
        dragonToFirstFoodLine.SetVisible(false);
    }

    public void Start()
    {
        GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
        FoodManager.Instance.FoodSpawnedHandler += OnFoodSpawned;
        FoodManager.Instance.FoodEatenHandler += OnFoodEaten;
    }

    void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState)
    {
        if (newState == GameController.GameState.MainMenu || newState == GameController.GameState.End)
        {
            // A pending show or recalculation must not bring the line back outside play.
            StopAllCoroutines();
            ClearLines();
        }
        else if(oldState == GameController.GameState.MainMenu && newState == GameController.GameState.Playing)
        {
            // Only a start from the main menu waits afterGameStartVisibleTime before the dragon
            // line appears.
            StartCoroutine(DelayedSetVisible());
        }
        else if (oldState == GameController.GameState.End && newState == GameController.GameState.Playing)
        {
            // Coming back to play from End rebuilds every line after afterReviveRecalculateTime.
            StartCoroutine(Recalculate());
        }
    }

    void ClearLines()
    {
        dragonToFirstFoodLine.SetVisible(false);

        // Every active line is hidden and moved to the pool, front first, leaving the active list
        // empty.
        while (activeLines.First != null)
        {
            LineHolderObject item = activeLines.First.Value;
            item.SetVisible(false);
            inactiveLines.AddLast(item);
            activeLines.RemoveFirst();
        }
    }

    IEnumerator DelayedSetVisible()
    {
        yield return new WaitForSeconds(afterGameStartVisibleTime);
        dragonToFirstFoodLine.SetVisible(true);
    }


    IEnumerator Recalculate()
    {
        yield return new WaitForSeconds(afterReviveRecalculateTime);
        ClearLines();
        dragonToFirstFoodLine.SetVisible(true);

        Food[] foods = FoodManager.Instance.GetAllFood();
        if (foods.Length >= 2)
        {
            for (int i = 0; i < foods.Length - 1; i++)
            {
                LineHolderObject line = GetLineHolder();
                line.SetConnectedPoints(foods[i].transform.position, foods[i + 1].transform.position);
            }
        }
    }

    public void LateUpdate()
    {
        // LateUpdate runs after all Update calls, so the dragon's position for this frame is used;
        // with no food the line keeps its last endpoints.
        Food[] foods = GameController.Instance.FoodManager.GetAllFood();
        if (foods.Length > 0)
        {

            Food firstFood = foods[0];
            dragonToFirstFoodLine.SetConnectedPoints(Dragon.Instance.transform.position, firstFood.transform.position);
        }
    }

    /// <summary>
    /// Reuses a pooled line when one exists, otherwise instantiates one under this object. Either
    /// way it is made visible and appended to the active list.
    /// </summary>
    LineHolderObject GetLineHolder()
    {
        LineHolderObject ret = null;

        if (inactiveLines.First != null)
        {
            ret = inactiveLines.First.Value;
            inactiveLines.RemoveFirst();
            ret.SetVisible(true);
        }
        else
        {
            ret = Instantiate(lineHolderPrefab) as LineHolderObject;
            ret.transform.parent = transform;
            ret.SetVisible(true);
        }

        activeLines.AddLast(ret);
        return ret;
    }

    void OnFoodSpawned(Food food)
    {
        Food[] foods = FoodManager.Instance.GetAllFood();
        if (foods.Length >= 2)
        {
            // The new food is taken as the last entry: with 4 foods, lastIndex 3 links foods 2 and
            // 3.
            int lastIndex = foods.Length - 1;
            LineHolderObject line = GetLineHolder();
            line.SetConnectedPoints(foods[lastIndex - 1].transform.position, foods[lastIndex].transform.position);
        }
    }

    void OnFoodEaten(Food food)
    {
        // With no active lines, eating a food changes nothing.
        if (activeLines.First != null)
        {
            LineHolderObject item = activeLines.First.Value;
            item.SetVisible(false);
            activeLines.RemoveFirst();
            inactiveLines.AddLast(item);
        }
    }
}
