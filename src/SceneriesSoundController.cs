/*
 * Ties the controller's "loop" sounds to this object's active state: enabling it during Playing
 * starts them, and any disable stops them.
 */
using UnityEngine;

public class SceneriesSoundController : MonoBehaviour
{

    public AudioPlayerController playerController;

    void OnEnable()
    {
        if (playerController != null)
        {
            if (GameController.Instance.State == GameController.GameState.Playing)
            {
                playerController.PlayLoopingSounds("loop");
            }
        }
    }

    void OnDisable()
    {
        if (playerController != null)
        {
            playerController.StopLoopingSounds("loop");
        }
    }

}
