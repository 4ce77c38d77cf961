/*
 * Marker component whose position is where the next module attaches.
 */
using UnityEngine;

public class ModulEndPoint : MonoBehaviour {

}
