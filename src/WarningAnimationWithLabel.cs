/*
 * Flashes a set of UILabels. Each label switches to its warning color where that is enabled and
 * jitters around its resting position until a countdown runs out, then snaps back. Awake snapshots
 * each label's position and color, and Update restores those snapshots when the shake ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WarningAnimationWithLabel : MonoBehaviour
{

    [Serializable]
    public class WarningLabel
    {
        public UILabel label;
        public Color warningColor;
        public bool activeWarningColor = true;
    }
    
    public List<WarningLabel> warningLabelList = new List<WarningLabel>();

    private Color[] oldColor;
    private Vector3[] localPositions;
    
    private float shakeValue;
    private float shakeAmount;
    private float decreaseFactor;
    private bool isShake;

    private void Awake()
    {
        // The list must keep the count it has at Awake, because both arrays are indexed in step
        // with it.
        oldColor = new Color[warningLabelList.Count];
        localPositions = new Vector3[warningLabelList.Count];

        for (int i = 0; i < warningLabelList.Count; i++)
        {
            localPositions[i] = warningLabelList[i].label.transform.localPosition;
            oldColor[i] = warningLabelList[i].label.color;
        }
    }

    private void Update()
    {
        if (isShake)
        {
            if (shakeValue > 0)
            {
                for (int i = 0; i < warningLabelList.Count; i++)
                {
                    // Each frame places the label at a fresh random offset of up to shakeAmount
                    // from its stored position, rather than adding to the previous offset.
                    warningLabelList[i].label.transform.localPosition = localPositions[i] + UnityEngine.Random.insideUnitSphere * shakeAmount;
                }
                // For example, PlayWarningAnimation's value of 0.7 with a factor of 1 lasts about
                // 0.7 s.
                shakeValue -= Time.deltaTime * decreaseFactor;
            }
            else
            {
                for (int i = 0; i < warningLabelList.Count; i++)
                {
                    warningLabelList[i].label.transform.localPosition = localPositions[i];
                    warningLabelList[i].label.color = oldColor[i];
                }
                shakeValue = 0.0f;
                isShake = false;
            }
        }
    }

    private void Shake(float shake = .7f, float shakeAmount = .3f, float decreaseFactor = 1.0f)
    {
        for (int i = 0; i < warningLabelList.Count; i++)
        {
            if (warningLabelList[i].activeWarningColor)
            {
                warningLabelList[i].label.color = warningLabelList[i].warningColor;
            }
        }
        // A new call during a shake restarts the countdown, and colors are still restored from the
        // Awake snapshot.
        shakeValue = shake;
        this.shakeAmount = shakeAmount;
        this.decreaseFactor = decreaseFactor;
        isShake = true;
    }

    public void PlayWarningAnimation()
    {
        Shake(0.7f, 5f, 1f);
    }

}
