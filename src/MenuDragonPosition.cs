using UnityEngine;

/// <summary>
/// Marker component. The robot takes its position and rotation in the main menu.
/// </summary>
public class MenuDragonPosition : MonoBehaviour {

}
