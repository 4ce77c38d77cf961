/*
 * Acts as a scene singleton for the loading overlay. Instance returns the copy that Awake
 * registered, searching the scene if read before Awake runs, and HideLoadingScreen deactivates its
 * GameObject.
 */
using UnityEngine;

/// <summary>
/// Covers the screen while the obstacles are prepopulated.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    private static LoadingScreen instance;
    public static LoadingScreen Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<LoadingScreen>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void HideLoadingScreen()
    {
        gameObject.SetActive(false);
    }
}
