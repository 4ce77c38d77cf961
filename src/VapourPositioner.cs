using UnityEngine;

public class VapourPositioner : MonoBehaviour {

	public GameObject target;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Copies the target's transform every frame. While there is no target, it searches by name
		// every frame until one is found.
		if (target)
		{
			transform.position = target.transform.position;
			transform.rotation = target.transform.rotation;
			transform.localScale = target.transform.localScale;
		} else
		{
			target = GameObject.Find("vapouronscreen");
		}

	}
}
