/*
 * Empty marker component; adding it forces an AudioClipPlayer onto the object.
 */
using UnityEngine;

[RequireComponent(typeof(AudioClipPlayer))]
public class DraggableSound : MonoBehaviour {
}
