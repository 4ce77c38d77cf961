/*
 * Drives a SimpleMover along a list of waypoints, one segment at a time. StartAnimation snaps to
 * the first waypoint and starts segment 0→1. Each AnimationFinished call then picks the next
 * segment according to Single, Loop or PingPong.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(SimpleMover))]
public class WaypointAnimation : MonoBehaviour
{

    [Serializable]
    public class Section
    {
        public Transform transform;
        public float timeToMoveThere;
    }

    public enum AnimationType { Single, Loop, PingPong }

    public AnimationType animationType;
    public bool autostart;

    public Section[] waypoints;

    private int currentWaypointIndex;
    private int increment = 1;
    private SimpleMover mover;

    void Awake()
    {
        mover = GetComponent<SimpleMover>();
    }

    void Start()
    {
        if (autostart)
        {
            StartAnimation();
        }
    }

    public void StartAnimation()
    {
        currentWaypointIndex = 0;
        increment = 1;

        // Needs at least two waypoints, because the first segment reads index 1.
        transform.position = waypoints[currentWaypointIndex].transform.position;
        transform.rotation = waypoints[currentWaypointIndex].transform.rotation;

        ChangeSection(currentWaypointIndex, currentWaypointIndex + 1);
    }

    public void AnimationFinished()
    {
        currentWaypointIndex += increment;
        bool stop = false;

        // With 4 waypoints and an increment of 1, finishing 2→3 leaves the index at 3. Loop then
        // restarts at 0→1 with no 3→0 segment, PingPong reverses to 3→2, and Single stops at 3.
        if (currentWaypointIndex + increment >= waypoints.Length || currentWaypointIndex + increment < 0)
        {
            switch (animationType)
            {
                case AnimationType.Loop:
                    currentWaypointIndex = 0;
                    break;

                case AnimationType.PingPong:
                    increment = -increment;
                    break;

                case AnimationType.Single:
                    stop = true;
                    break;

                default:
                    currentWaypointIndex = 0;
                    break;
            }
        }
        if (!stop)
        {
            ChangeSection(currentWaypointIndex, currentWaypointIndex + increment);
        }
    }

    private void ChangeSection(int curr, int next)
    {
        mover.start = waypoints[curr].transform;
        mover.end = waypoints[next].transform;

        // A segment uses the time of its higher-index end in both directions: 1→2 and 2→1 both use
        // waypoint 2's time, so waypoint 0's time is never read.
        if (increment > 0)
        {
            mover.time = waypoints[next].timeToMoveThere;
        }
        else
        {
            mover.time = waypoints[curr].timeToMoveThere;
        }

        mover.StartMovement(this);
    }

}
