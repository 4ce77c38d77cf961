/*
 * Adds nothing to SwitchObstacle and behaves exactly like it.
 */
using UnityEngine;

public class SwitchTwoSpark : SwitchObstacle
{
    public SwitchTwoSpark()
    {
        
    }
}
