/*
 * Counts a label up from 0 to value. The duration comes from the first Interval that contains
 * value, or is defaultTime when none does.
 */
using System;
using UnityEngine;


public class UpSpinsAnimation : MonoBehaviour
{

    [Serializable]
    public class Interval
    {
        public long min;
        public long max;
        public float time;

        public bool ValueInActualInterval(long value)
        {

            if (value >= min && value <= max)
            {
                return true;
            }

            // An interval whose min is at or above its max is open-ended: min 1000 with max 0
            // matches every value from 1000 upward.
            if (min>=max && min<=value)
            {
                return true;
            }

            return false;
        }
    }
    

    public UILabel numberLabel;
    public long value;
    public Interval[] intervals;

    private InverseLerpGameTimer spinsTimer;
    public string format = string.Empty;

    public float defaultTime=2f;

    void Awake()
    {
        spinsTimer = new InverseLerpGameTimer();
        spinsTimer.TimerHandler += OnSpinsTimer;

        if (numberLabel == null)
        {
            numberLabel = GetComponent<UILabel>();
        }
    }

    private void OnSpinsTimer(float t, bool isEnd)
    {

        // Mathf.Lerp clamps t to the range 0 to 1 and works in float, so large values are only
        // approximate during the count.
        long estimatedSpin = (long)Mathf.Lerp(0, value, t);
        numberLabel.text = string.Format(format, estimatedSpin);

        if (isEnd)
        {
            // The last tick writes the exact long, replacing any float rounding from the lerp.
            numberLabel.text = string.Format(format, value);
        }

    }

    public void StartAnimation()
    {
        if (spinsTimer == null)
        {
            spinsTimer = new InverseLerpGameTimer();
        }

        float time = 0;
        bool exists = false;

        // Order matters: when ranges overlap, the first matching interval wins.
        foreach (Interval interval in intervals)
        {
            if (interval.ValueInActualInterval(value))
            {
                exists = true;
                time = interval.time;
                break;
            }
        }

        spinsTimer.StartTimer(exists? time : defaultTime);
    }
}
