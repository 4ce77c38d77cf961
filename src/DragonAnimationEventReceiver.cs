/*
 * Receives animation events and forwards each to the Dragon, GameController or
 * ContinueGamePanelController singletons. Only HideRobot uses this component's own dragon field;
 * the other handlers go through Dragon.Instance.
 */
using UnityEngine;

public class DragonAnimationEventReceiver : MonoBehaviour {

	public Dragon dragon;

	private AudioClipPlayer[] GetClipPlayers() {
		return Dragon.Instance.audioPlayerController.audioPlayers;
	}

	public void DownEndAnimation() {
		ContinueGamePanelController.Instance.AnimationFinisd = true;
	}

	public void RandomChangeAnimationWithPlaying() {
		Dragon.Instance.RandomChangeAnimationWithPlaying();
	}
	public void RandomChangeAnimationWithMenu() {
		Dragon.Instance.RandomChangeAnimationWithMenu();
	}

	public void MenuEndAnimationFinised() {
		GameController.Instance.StartGame();
	}

	public void BeginFalling() {
		Dragon.Instance.GetComponent<DragonMover>().BeginFalling();
	}

	public void ContinueDownEnd() {
	}

	public void ContinueGameBegin() {
		GameController.Instance.ContinueGameBegin();
	}

	/// <summary>
	/// Plays the sound on the first audio player that reports it can play it, and stops searching
	/// there. A null player array skips playback.
	/// </summary>
	public void PlaySound(string soundName) {
		AudioClipPlayer[] clipPlayers = GetClipPlayers();

		if(clipPlayers != null) {
			bool hasPlayed = false, hasAudioVideo = true;

			for(int i = 0; i < GetClipPlayers().Length; i++){
				if (clipPlayers[i].CanPlaySound(soundName)) {
					clipPlayers[i].PlaySound(soundName, false, 0f);
					hasPlayed = true;
					break;
				}
			}

			DebugIf.LogError(!(hasPlayed || hasAudioVideo), "Nincs ilyen hang: " + soundName);
		}

	}

	public void HideRobot() {
		// Acts only while the animator's hide flag is set, and clears the flag, so repeated events
		// do nothing until it is set again.
		if(dragon.animator.GetBool("robi_hide_bool")) {
			dragon.animator.SetBool("robi_hide_bool", false);
			dragon.gameObject.SetActive(false);
		}
	}
}
