/*
 * A button on the retry monitor that buys a continue through GameController when pressed down. If
 * the purchase works it calls ContinueGame, and if not it plays a warning animation and an error
 * sound. OnEnable turns the collider off and turns it back on 0.8 seconds later, so presses made
 * in that time are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ContinueGameButton : MonoBehaviour {
	public AudioPlayerController audioPlayerController;
	public WarningAnimationWithLabel warningAnimation;
	private static ContinueGameButton instance;
	public static ContinueGameButton Instance{
		get{
			if(instance == null){
				instance = FindObjectOfType<ContinueGameButton>();
			}
			return instance;
		}
		set{
			instance = value;
		}
	}
	void Awake(){
		if(instance == null){
			instance = this;
		}
	}
	public void OnEnable(){
		collider.enabled = false;
		StartCoroutine(EnableColliderAfter(0.8f));
	}
	IEnumerator EnableColliderAfter(float seconds){
		yield return new WaitForSeconds(seconds);
		collider.enabled = true;
	}
	public void OnDisable(){
	}
	
	public void OnPress(bool isDown)
	{
		if(isDown)
		{
			if(GameController.Instance.BuyContinue())
			{
				ContinueGame();
			}
			else
			{
				warningAnimation.PlayWarningAnimation();
				audioPlayerController.PlaySounds("error",0);
			}
		}
	}
	/// <summary>
	/// Does not charge for the continue, so the auto-save and reward-video paths can call it for
	/// free.
	/// </summary>
	public void ContinueGame() {
		ContinueGamePanelController.Instance.ContinueGame = true;
		Dragon.Instance.animator.Play("robi_continue");
		ContinueGamePanelController.Instance.HideMonitor();
	}
}
