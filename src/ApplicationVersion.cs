using UnityEngine;

/// <summary>
/// The version label's object; GameController places it under itself.
/// </summary>
public class ApplicationVersion : MonoBehaviour {

}
