using UnityEngine;

[RequireComponent(typeof(Collider))]
public class FloorCollider : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Tagged at runtime so DragonHitDetector recognizes the object without editor setup.
		gameObject.tag = "FloorCollider";

	}
}
