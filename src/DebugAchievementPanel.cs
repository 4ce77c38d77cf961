/*
 * Shows a debug banner with a message for a set time, three seconds by default. The instance is
 * found lazily in the scene or claimed in Awake, which also hides the banner until ShowBanner
 * turns it on.
 */
using UnityEngine;
using System.Collections;

public class DebugAchievementPanel : MonoBehaviour 
{
	private static DebugAchievementPanel instance = null;
	public static DebugAchievementPanel Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<DebugAchievementPanel>();
			}
			return instance;
		}
	}

	public UIWidget widget;
	public UILabel label;

	public void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		widget.gameObject.SetActive(false);
	}

	public void ShowBanner(string message, float seconds = 3)
	{	
		StartCoroutine(ShowBannerFor(message, seconds));
	}

	IEnumerator ShowBannerFor(string message, float seconds)
	{
		widget.gameObject.SetActive(true);
		label.text = message;
		yield return new WaitForSeconds(seconds);
		widget.gameObject.SetActive(false);
	}
}
