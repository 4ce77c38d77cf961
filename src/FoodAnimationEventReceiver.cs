/*
 * Forwards the eaten-animation event to the parent Food, which disposes itself.
 */
using UnityEngine;

public class FoodAnimationEventReceiver : MonoBehaviour {

    private Food food;

    public void Awake() {
        food = GetComponentInParent<Food>();   
    }

    public void FoodEatenAnimationFinished() {
        food.FoodEatenAnimationFinished();
    }
}
