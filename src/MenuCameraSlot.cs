using UnityEngine;

/// <summary>
/// Marker component. The camera takes its position and rotation in the main menu.
/// </summary>
public class MenuCameraSlot : MonoBehaviour {

}
