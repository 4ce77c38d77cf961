/*
 * Fills the retry monitor's three number labels with this run's energy, the local high score and
 * the accumulated energy, each using its animation's own format string. StartAllAnimation, which
 * the retry panel calls when the monitor opens, only sets these texts. PlaySpinsAnimation waits
 * waitTime and then gives the same values to the UpSpinsAnimation components and starts them.
 */
using UnityEngine;
using System.Collections.Generic;

public class RetryMonitorUpSpinsAnimationsController : MonoBehaviour {
	
	public UpSpinsAnimation currentNumberAnimation;
	public UpSpinsAnimation bestNumberAnimation;
	public UpSpinsAnimation totalNumberAnimation;
	float waitTime = 0.6f;
	private static RetryMonitorUpSpinsAnimationsController instance;
	
	public static RetryMonitorUpSpinsAnimationsController Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<RetryMonitorUpSpinsAnimationsController>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Registers the first instance so Instance skips the scene search; later instances are not
	/// registered.
	/// </summary>
	void Awake(){
		if(instance == null)
		{
			instance = this;
		}
	}

	void InitAllAnimation()
	{
		currentNumberAnimation.numberLabel.text = string.Format(currentNumberAnimation.format, GameVariables.Instance.totalEnergyEaten);
		bestNumberAnimation.numberLabel.text = string.Format(bestNumberAnimation.format, GameController.Instance.GetLocalHighScore());
		totalNumberAnimation.numberLabel.text = string.Format(totalNumberAnimation.format, GameController.Instance.GetAccumulatedEnergy());
	}

	public void StartAllAnimation()
	{
		InitAllAnimation();
	}
	
	System.Collections.IEnumerator PlaySpinsAnimation() 
	{
		yield return new WaitForSeconds(waitTime);
		
		currentNumberAnimation.value = GameVariables.Instance.totalEnergyEaten;
		bestNumberAnimation.value = GameController.Instance.GetLocalHighScore();
		totalNumberAnimation.value = GameController.Instance.GetAccumulatedEnergy();
		
		currentNumberAnimation.StartAnimation();
		bestNumberAnimation.StartAnimation();
		totalNumberAnimation.StartAnimation();
	}

}
