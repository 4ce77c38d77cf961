/*
 * Holds one spawn-rate row: a name label, a slider and plain minimum, maximum and current values.
 * Nothing here links the values to the slider; SpawnLoader fills them in.
 */
using UnityEngine;

public class SpawnItem : MonoBehaviour
{
    public UILabel obstacleName;
    public UISlider slider;

    private float minValue;
    private float maxValue;
    private float value;

    public float MinValue
    {
        get { return minValue; }
        set { minValue = value; }
    }

    public float MaxValue
    {
        get { return maxValue; }
        set { maxValue = value; }
    }

    public float Value
    {
        get { return value; }
        set { this.value = value; }
    }
}
