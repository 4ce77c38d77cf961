/*
 * On Awake, picks the camera setup whose width-to-height ratio is closest to the screen's and
 * activates only that slot. It then moves the optional menu to the MenuSlot found among this
 * object's children.
 */
using System;
using UnityEngine;

public class CameraAspectController : MonoBehaviour {

    [Serializable]
    public class CameraAspect {
        public AspectSlot slot;
        public float aspectWith;
        public float aspectHeight;
    }

    public CameraAspect[] cameras;
    public GameObject menu;

    private int index = -1;
    private float windowaspect;

    private void Awake() {
        windowaspect = (float)Screen.width / (float)Screen.height;
        float delta = 1000f;
        for(int i = 0; i < cameras.Length; i++) {
            // Example: a 1920x1080 screen gives 1.78, so a 16:9 entry scores 0.0 and a 4:3 entry
            // 0.44, and 16:9 wins. On a tie the earlier entry is kept because the comparison is
            // strict.
            float aspect = cameras[i].aspectWith / cameras[i].aspectHeight;

            if(Mathf.Abs(windowaspect - aspect) < delta) {

                delta = Mathf.Abs(windowaspect - aspect);
                index = i;
            }

            cameras[i].slot.gameObject.SetActive(false);
        }

        if(index > -1) {
            cameras[index].slot.gameObject.SetActive(true);

        } else {
            DebugIf.LogError("Hibás kamera beállítás.");
        }

        if(menu != null) {
            menu.transform.position = GetComponentInChildren<MenuSlot>().transform.position;
        }
    }

}
