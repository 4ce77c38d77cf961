/*
 * Draws a two-point line from this object to the food the food manager reports as next, and turns
 * the child arrows to face that food. Awake subscribes to the food spawned, food eaten and game
 * state events. The line's start follows this transform every frame, but its end moves only when
 * food spawns or is eaten. Entering play hides both line and arrows and shows them after a delay,
 * pausing leaves them as they are, and any other state cancels the delay and hides them.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class ClosestEnergyIndicator : MonoBehaviour
{
    public float delayAfterGameStart = 3.0f;

    private LineRenderer lineRenderer;
    private ClosestEnergyArrows arrows;

    public void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
        arrows = GetComponentInChildren<ClosestEnergyArrows>();

        // Subscribing in Awake needs GameController.Instance and its FoodManager to exist before
        // this object wakes.
        GameController.Instance.FoodManager.FoodEatenHandler += OnFoodEaten;
        GameController.Instance.FoodManager.FoodSpawnedHandler += OnFoodSpawned;

        GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
    }

    private void Start()
    {
        // Both ends start at this object's position, so the line has zero length until the first
        // food event moves its end.
        lineRenderer.SetVertexCount(2);
        lineRenderer.SetPosition(0, transform.position);
        lineRenderer.SetPosition(1, transform.position);

        SetVisible(false);
    }

    void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState)
    {
        if (newState == GameController.GameState.Playing)
        {
            // Hiding first means a restart of play begins hidden again for the full delay.
            SetVisible(false);
            StartCoroutine(DelayedActivate());
        }
        else if (newState == GameController.GameState.Paused)
        {
            // Do not set visible false
        }
        else
        {
            // A delay still pending from the start must not turn the guide on outside play.
            StopAllCoroutines();
            SetVisible(false);
        }
    }


    IEnumerator DelayedActivate()
    {
        yield return new WaitForSeconds(delayAfterGameStart);
        SetVisible(true);
    }

    private void Update()
    {
        // Only the start point is refreshed each frame; the end point is set by the food handlers.
        lineRenderer.SetPosition(0, transform.position);

        if (GameController.Instance.FoodManager.HasNextFood())
        {
            Food food = GameController.Instance.FoodManager.GetNextFood();
            // The arrows' parent transform is rotated each frame so its forward axis points at the
            // next food, with world up kept as up.
            arrows.transform.LookAt(food.transform, Vector3.up);
        }
    }

    void OnFoodSpawned(Food food)
    {
        // The passed food is ignored, and the next food is queried again so the line always ends
        // at whatever the manager reports as next.
        if (GameController.Instance.FoodManager.HasNextFood())
        {
            Food newNextFood = GameController.Instance.FoodManager.GetNextFood();
            lineRenderer.SetPosition(1, newNextFood.transform.position);
        }
    }

    void OnFoodEaten(Food food)
    {
        // After an eaten food the line is moved to the new next food; when none is left the end
        // stays where it was.
        if (GameController.Instance.FoodManager.HasNextFood())
        {
            Food newNextFood = GameController.Instance.FoodManager.GetNextFood();
            lineRenderer.SetPosition(1, newNextFood.transform.position);
        }
    }

    /// <summary>
    /// The line and the arrows are always switched together.
    /// </summary>
    public void SetVisible(bool visible)
    {
        lineRenderer.enabled = visible;
        arrows.SetVisible(visible);
    }
}
