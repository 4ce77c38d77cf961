using UnityEngine;

/// <summary>
/// One-shot timer in scaled time: each frame after StartTimer(duration) the handler gets t, going
/// from 0 to 1, with isEnd true on the last call. Stopping or restarting it while it runs raises
/// TimerBreakHandler.
/// </summary>
public class InverseLerpGameTimer
{
    public System.Action<float, bool> TimerHandler;
    public System.Action TimerBreakHandler;

    private float duration;
    private float elapsed;
    private bool running;
    private GameTimerRunner runner;

    public bool EnableTimer
    {
        get { return running; }
    }

    public void StartTimer(float duration)
    {
        if (running)
        {
            running = false;
            if (TimerBreakHandler != null)
            {
                TimerBreakHandler();
            }
        }

        this.duration = duration;
        elapsed = 0;
        running = true;
        if (runner == null)
        {
            runner = GameTimerRunner.Register(Tick);
        }
    }

    public void StopTimer()
    {
        if (running)
        {
            running = false;
            if (TimerBreakHandler != null)
            {
                TimerBreakHandler();
            }
        }
    }

    /// <summary>
    /// Returns false when the timer has stopped, so the runner drops it.
    /// </summary>
    private bool Tick(float deltaTime)
    {
        if (running)
        {
            elapsed += deltaTime;
            float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
            bool isEnd = t >= 1f;
            // Marked stopped before the last call, so stopping it there raises no break.
            if (isEnd)
            {
                running = false;
            }
            if (TimerHandler != null)
            {
                TimerHandler(t, isEnd);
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
