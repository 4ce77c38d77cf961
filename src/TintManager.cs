/*
 * Maps an x distance to a tint color using a short history of color change points. Each point
 * marks where a color begins. Initialize seeds colors[0] at -1. StartNewColorStage appends a new
 * point and drops the oldest once more than maximumColorHistory are kept. The new color is the
 * enemy robot color when EnemyRobotSpawner allows robots for the current stage; otherwise it is
 * picked at random from colors, avoiding the previous color where possible.
 */
using System.Collections.Generic;
using UnityEngine;

public class TintManager : MonoBehaviour
{
    public Color enemyRobotSectionColor;
    public Color[] colors;
    public int maximumColorHistory = 3;

    /// <summary>
    /// Points are appended at the end, and lookups expect distances to rise from first to last.
    /// </summary>
    private LinkedList<ColorChangePoint> colorChangePoints = new LinkedList<ColorChangePoint>();

    private static TintManager instance = null;
    public static TintManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TintManager>();
            }
            return instance;
        }
    }

    public void Awake()
    {
        Initialize();
    }

    public Color GetTintColor(float distance)
    {
        // Sanity check
        if (colorChangePoints.First == null)
        {
            return Color.black;
        }

        // Any distance before the first kept point, including ranges of dropped points, gets the
        // oldest kept color.
        if (distance <= colorChangePoints.First.Value.distance)
        {
            return colorChangePoints.First.Value.color;
        }

        // Do not enumerate if the last color is needed
        if (distance >= colorChangePoints.Last.Value.distance)
        {
            return colorChangePoints.Last.Value.color;
        }

        // Walks to the last point at or before the distance. Example: with points at -1, 50 and
        // 100, distance 70 stops at 100 and returns the color starting at 50.
        ColorChangePoint currentColor = colorChangePoints.First.Value;
        foreach (ColorChangePoint ccp in colorChangePoints)
        {
            if (ccp.distance > distance)
            {
                break;
            }
            currentColor = ccp;
        }
        return currentColor.color;
    }

    public void Initialize()
    {
        colorChangePoints = new LinkedList<ColorChangePoint>();
        // Seeding reads colors[0], so the colors array needs at least one entry when this runs.
        colorChangePoints.AddFirst(new ColorChangePoint(colors[0], -1));
    }

    public void StartNewColorStage(float distance)
    {
        Color currentColor = ChangeColor();
        DebugIf.Log("ColorChangeDistance: " + distance);
        AddColorToHistory(currentColor, distance);
    }

    private void AddColorToHistory(Color currentColor, float colorChangeDistance)
    {
        colorChangePoints.AddLast(new ColorChangePoint(currentColor, colorChangeDistance));
        // With the default 3, adding a fourth point removes the oldest, so the earliest remaining
        // color then covers all smaller distances.
        if (colorChangePoints.Count > maximumColorHistory)
        {
            colorChangePoints.RemoveFirst();
        }
    }

    private class ColorChangePoint
    {
        public Color color;
        public float distance;

        public ColorChangePoint(Color color, float distance)
        {
            this.color = color;
            this.distance = distance;
        }
    }

    private Color ChangeColor()
    {
        // The enemy robot color takes priority over the palette, checked against the current stage
        // number.
        if (EnemyRobotSpawner.Instance.CanEnemyRobotsBeNext(StageController.Instance.CurrentStage))
        {
            return enemyRobotSectionColor;
        }

        if (colors.Length <= 0)
        {
            return Color.black;
        }

        if (colors.Length == 1)
        {
            return colors[0];
        }

        // There are at least two colors
        Color lastColor = colorChangePoints.Last.Value.color;
        // The int Range excludes its maximum. A pick equal to the last color moves one index down,
        // or up from 0. Example: with colors [A,B,C] and last color B, a roll of 1 becomes 0 and
        // gives A.
        int random = Random.Range(0, colors.Length);
        if (colors[random] == lastColor)
        {
            if (random > 0)
            {
                random--;
            }
            else if (colors.Length >= 2)
            {
                random++;
            }
        }
        return colors[random];
    }

}
