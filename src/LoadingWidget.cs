/*
 * Animates a progress bar on the same object as a looping loader. Each phase lasts fullCircleTime
 * seconds. One phase drains the bar from 1 to 0, the next fills it from 0 to 1 with the sprite
 * inverted, and the two alternate while the widget is enabled.
 */
using UnityEngine;

public class LoadingWidget : MonoBehaviour
{
    public float fullCircleTime;

    UIProgressBar slider;
    UISprite sprite;

    bool animationEnabled;
    float startTime;
    bool inverse;

    public void Awake()
    {
        slider = GetComponent<UIProgressBar>();
        sprite = GetComponent<UISprite>();
    }

    /// <summary>
    /// Enabling restarts the timer but keeps inverse, so the loop resumes in whichever phase it was
    /// last in.
    /// </summary>
    public void OnEnable()
    {
        StartAnimation();
    }

    public void OnDisable()
    {
        animationEnabled = false;
    }

    public void Update()
    {
        if (animationEnabled)
        {
            float val = Mathf.InverseLerp(startTime, startTime + fullCircleTime, Time.time);
            float calc = val;
            if (!inverse)
            {
                calc = 1 - val;
            }

            slider.value = calc;

            if (val >= 1f)
            {
                Switch();
            }
        }
    }

    void StartAnimation()
    {
        startTime = Time.time;
        animationEnabled = true;
    }

    void EndAnimation()
    {
        animationEnabled = false;
    }

    void Switch()
    {
        inverse = !inverse;
        sprite.invert = inverse;
        startTime = Time.time;
    }
}
