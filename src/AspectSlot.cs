/*
 * Empty marker whose GameObject CameraAspectController switches on or off as one camera setup.
 */
using UnityEngine;

public class AspectSlot : MonoBehaviour {

}
