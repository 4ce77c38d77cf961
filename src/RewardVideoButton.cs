/*
 * Cycles the label through texts every changeTime seconds while enabled, and plays a reward video
 * when pressed. Only a completed video marks the reward as used and continues the game for free.
 */
using UnityEngine;
using System.Collections;

public class RewardVideoButton: MonoBehaviour {
	public UILabel label;
	public string[] texts;
	int currentText;
	public float changeTime = 1.5f;
	
	public void OnEnable()
	{	
		// Stops the previous cycle and restarts from the first text; with an empty array the label
		// keeps its text.
		StopAllCoroutines();
		if(texts.Length > 0){
			currentText = 0;
			StartCoroutine(TextChange());
		}
	}
	
	public IEnumerator TextChange()
	{
		while( true ){
			label.text = texts[currentText];
			currentText++;
			if(currentText >= texts.Length){
				currentText = 0;
			}
			yield return new WaitForSeconds(changeTime);
		}
	}

	public void OnPress(bool isDown)
	{
		if(isDown)
		{
			DebugIf.Log("Reward Videó gomb megnyomva, videó indítása...");
			AdManager.Instance.ShowRewardVideo(Plugins.AdPlacements.RewardVideo.ToString(), (result) =>
			{
				DebugIf.Log("Videó befejeződött, eredmény: " + result.ToString());
			
				if(result == AdProvider.VideoFinishedResult.Completed)
				{
					DebugIf.Log("Videó megnézve, ingyen save!");
					StartCoroutine(RewardSave());
				}
			});
		}
	}
	
	private IEnumerator RewardSave() {
		yield return null;
		GameVariables.Instance.hasUsedVideoReward = true;
		ContinueGameButton.Instance.ContinueGame();
	}
}
