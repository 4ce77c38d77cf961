/*
 * Swaps robots when a scroll drag ends: positive vertical momentum selects the next type, negative
 * the previous, and zero does nothing.
 */
using UnityEngine;

public class RobotScrollScript : MonoBehaviour {

	public UIScrollView scroll;

	void Awake() {
		scroll.onDragFinished += OnDragFinished;
	}

	private void OnDragFinished() {
		if(scroll.currentMomentum.y > 0) {
			DragonSpawner.Instance.SwapDragon(true);
		} else if(scroll.currentMomentum.y < 0) {
			DragonSpawner.Instance.SwapDragon(false);
		}
	}
}
