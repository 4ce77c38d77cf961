using UnityEngine;

/// <summary>
/// Attached to the detection object on the Dragon.
/// </summary>
[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class DragonHitDetector : MonoBehaviour {

	private Dragon dragon;


	// Use this for initialization
	private void Awake () {
		// Get back Dragon component to let it know about the Killer collision.
		dragon = GetComponentInParent<Dragon>();
	}

	/// <summary>
	/// A trigger collider on a kinematic body still gets OnTriggerEnter but is never pushed by
	/// physics.
	/// </summary>
	private void Start () {
		//Make sure it's set
		GetComponent<Collider>().isTrigger = true;
		GetComponent<Rigidbody>().isKinematic = true;
	}

	/// <summary>
	/// A Killer tag on an object without a Killer component is ignored. Floor contact only counts
	/// while ChaseFood is off, which is the falling state set by DragonMover.BeginFalling.
	/// </summary>
	private void OnTriggerEnter(Collider other) {

		if(other.CompareTag("Killer")) {
			Killer killer = other.gameObject.GetComponent<Killer>();

			if(killer != null) {
				dragon.KillerTouched(killer);
			}

		}

		//Normal work -> obstacle broken -> move robot vertivally to the new food position, while it's approaching the food, but not eetn yet
		//The obstacle might not broken right away - it has an animation first - so the dragon moves too soon on the y axis if we don't consider it
		//This fixes the problem by knowing when the robot hit the floor
		if(!DragonMover.Instance.ChaseFood) {
			if(other.CompareTag("FloorCollider")) {
				DragonMover.Instance.ExistsFloorCollider = true;
				
			}
		}
	}
}
