using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Repeating timer in scaled time: after StartTimer(interval) the handler gets (seconds since the
/// start, true) every interval seconds, at most once a frame, until StopTimer().
/// </summary>
public class NormalGameTimer
{
    public System.Action<float, bool> TimerHandler;

    private float interval;
    private float elapsed;
    private float nextTime;
    private bool running;
    private GameTimerRunner runner;

    public void StartTimer(float interval)
    {
        this.interval = interval;
        elapsed = 0;
        nextTime = interval;
        running = true;
        if (runner == null)
        {
            runner = GameTimerRunner.Register(Tick);
        }
    }

    public void StopTimer()
    {
        running = false;
    }

    /// <summary>
    /// Returns false when the timer has stopped, so the runner drops it.
    /// </summary>
    private bool Tick(float deltaTime)
    {
        if (running)
        {
            elapsed += deltaTime;
            if (elapsed >= nextTime)
            {
                // The next time is set before the handler runs, as it may restart the timer.
                nextTime += interval;
                if (nextTime <= elapsed)
                {
                    nextTime = elapsed + interval;
                }
                if (TimerHandler != null)
                {
                    TimerHandler(elapsed, true);
                }
            }
        }

        if (!running)
        {
            runner = null;
            return false;
        }
        return true;
    }
}

/// <summary>
/// Ticks the game timers from the frame loop. Made on its own object when a timer starts and no
/// runner is alive; a new scene destroys it and the next started timer makes a new one.
/// </summary>
public class GameTimerRunner : MonoBehaviour
{
    private static GameTimerRunner current;

    private List<System.Func<float, bool>> ticks = new List<System.Func<float, bool>>();

    public static GameTimerRunner Register(System.Func<float, bool> tick)
    {
        if (current == null)
        {
            current = new GameObject("GameTimers").AddComponent<GameTimerRunner>();
        }
        current.ticks.Add(tick);
        return current;
    }

    private void Update()
    {
        float deltaTime = Time.deltaTime;
        // Handlers may start or stop timers, so the list is walked through a copy.
        List<System.Func<float, bool>> currentTicks = new List<System.Func<float, bool>>(ticks);
        foreach (System.Func<float, bool> tick in currentTicks)
        {
            if (!tick(deltaTime))
            {
                ticks.Remove(tick);
            }
        }
    }
}
