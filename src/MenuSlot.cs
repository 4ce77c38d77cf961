using UnityEngine;

/// <summary>
/// Marker component. CameraAspectController moves the menu onto the one in the active aspect slot.
/// </summary>
public class MenuSlot : MonoBehaviour {

}
