/*
 * Marker component that MoveToPoint aligns with the previous module's end.
 */
using UnityEngine;

public class ModulStartPoint : MonoBehaviour {

}
