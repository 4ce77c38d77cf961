/*
 * Acts as a scene singleton that maps a lane choice, given as PositionType or
 * DefaultObstacle.BoxObstacleState, to one of three Transforms assigned in the inspector. Instance
 * searches the scene if read before any Awake, and Awake keeps only the first instance registered.
 */
using UnityEngine;

/// <summary>
/// The three lane points the robot, the energy cells and the boxes line up on.
/// </summary>
public class Positions : MonoBehaviour
{
    public enum PositionType
    {
        Up,
        Center,
        Down
    }

    private static Positions instance;
    public static Positions Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Positions>();
            }
            return instance;
        }
    }

    public Transform upPoint;
    public Transform centerPoint;
    public Transform downPoint;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public Transform GetPosition(PositionType type)
    {
        switch (type)
        {
            case PositionType.Up:
                return upPoint;
            case PositionType.Down:
                return downPoint;
            // Any value other than Up or Down, including an int cast outside the enum's range,
            // falls through to the centre point.
            default:
                return centerPoint;
        }
    }

    /// <summary>
    /// Both centre states give the centre lane.
    /// </summary>
    public Transform GetPosition(DefaultObstacle.BoxObstacleState state)
    {
        switch (state)
        {
            case DefaultObstacle.BoxObstacleState.Up:
                return upPoint;
            case DefaultObstacle.BoxObstacleState.Down:
                return downPoint;
            default:
                return centerPoint;
        }
    }
}
