/*
 * Base class for every obstacle module. While enabled, it registers with ObstacleManager and
 * subscribes OpenObstacle to the touch handler; it also collects and sorts its food spawn points.
 * Subclasses fill in the virtual SetState, OpenObstacle, IsCenterLaneClear and OnTimerUpdate.
 * OpenObstacleWithDeadRobi sets isOpenBySaving, which stays set until the obstacle is disabled.
 * Obstacles are ordered by the x of their start points, and distance to the dragon is measured
 * along x.
 */
using UnityEngine;
using System;

/**
 * Ebből származik minden obstacle
 */
public class Obstacle : Modul, IComparable
{
    /// <summary>
    /// Starts as an empty delegate, so it can be invoked with no listeners.
    /// </summary>
    public System.Action obstacleStateChanged = () => { };

    [HideInInspector]
    public int obstacleNumber;
    [HideInInspector]
    public bool foodHasBeenSpawned;
    public ModulNames modulName;
    public bool isObstacleEmpty;
    /// <summary>
    /// Set by OpenObstacleWithDeadRobi and cleared in OnDisable. Subclasses ignore taps while it is
    /// set.
    /// </summary>
    public bool isOpenBySaving;

    private FoodSpawnLocation[] foodLocations;

    /// <summary>
    /// Returns the same array instance that Awake sorted left to right.
    /// </summary>
    public FoodSpawnLocation[] FoodSpawnLocations
    {
        get { return foodLocations; }
    }

    public virtual void SetState(int stateInPattern)
    {
    }

    /// <summary>
    /// By default the center lane counts as blocked. Two-state subclasses return true in their
    /// clear state.
    /// </summary>
    public virtual bool IsCenterLaneClear()
    {
        return false;
    }

    protected override void Awake()
    {
        base.Awake();
        foodLocations = GetComponentsInChildren<FoodSpawnLocation>();
        SortFoodLocations();

        // Replaces any Inspector value with the ModulNames component on this object, or null if
        // there is none.
        modulName = GetComponent<ModulNames>();
    }

    protected virtual void Start()
    {
    }

    public void Update()
    {
        // Forwards every frame to OnTimerUpdate, which subclasses override.
        OnTimerUpdate();
    }

    private void SortFoodLocations()
    {
        // Sorted by x, left to right, so the last location is the one the robot reaches last.
        Array.Sort(foodLocations, (loc1, loc2) => loc1.transform.position.x.CompareTo(loc2.transform.position.x));
    }

    protected bool NextObstacle(Obstacle obstacle)
    {
        // True while the obstacle is still ahead of the dragon on x. A destroyed module or a
        // missing dragon gives -1, which makes this false.
        return RobotAndObstacleDistance(obstacle) > 0;
    }

    public bool NextObstacle()
    {
        return NextObstacle(this);
    }

    /// <summary>
    /// A positive result means the obstacle lies to the right of the dragon. When this module has a
    /// start point, its x is used; otherwise the passed obstacle's own x is used.
    /// </summary>
    protected float RobotAndObstacleDistance(Obstacle obstacle)
    {
        if (destroyed)
        {
            return -1;
        }
        if (Dragon.Instance != null && obstacle != null)
        {
            float dragonPosition = Dragon.Instance.gameObject.transform.position.x;
            float obstaclePosition = 0;
            if (startPoint != null)
            {
                obstaclePosition = GetStartPoint().gameObject.transform.position.x;
            }
            else
            {
                obstaclePosition = obstacle.gameObject.transform.position.x;
            }
            return obstaclePosition - dragonPosition;
        }
        return -1f;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        foodHasBeenSpawned = false;
        if (TouchController.Instance != null)
        {
            // OnDisable undoes both registrations, so each enable and disable pair leaves at most
            // one tap subscription.
            TouchController.Instance.touchHandler += OpenObstacle;
        }
        ObstacleManager.Instance.AddObstacle(this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        isOpenBySaving = false;
        if (TouchController.Instance != null)
        {
            TouchController.Instance.touchHandler -= OpenObstacle;
        }
        if (ObstacleManager.Instance != null)
        {
            ObstacleManager.Instance.RemoveObstace(this);
        }
    }

    public virtual void OpenObstacle()
    {
    }

    public virtual void OpenObstacleWithDeadRobi()
    {
        // Subclasses call this base first, so the flag is set before they force their cleared
        // state.
        isOpenBySaving = true;
    }

    protected void NotifyObstacleStateChagneListeners()
    {
        if (obstacleStateChanged != null)
        {
            obstacleStateChanged();
        }
    }

    protected virtual void OnTimerUpdate()
    {
    }

    #region IComparable implementation

    /// <summary>
    /// Sorts by start point x in ascending order; for example, x 5 comes before x 12, and equal x
    /// values give 0. obj must be an Obstacle.
    /// </summary>
    public int CompareTo(object obj)
    {
        Obstacle other = (Obstacle)obj;
        if (GetStartPoint().transform.position.x < other.GetStartPoint().transform.position.x)
            return -1;
        if (GetStartPoint().transform.position.x > other.GetStartPoint().transform.position.x)
            return 1;
        else return 0;
    }

    #endregion
}
