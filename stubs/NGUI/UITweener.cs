// Stand-in for NGUI's UITweener: keeps its play direction and where it stands; animates nothing.
using UnityEngine;

public class UITweener : MonoBehaviour
{
	/// <summary>
	/// True once PlayForward has been called.
	/// </summary>
	public bool playedForward;

	/// <summary>
	/// 0 at the beginning, 1 at the end. A played tween is taken to reach its end at once.
	/// </summary>
	public float tweenFactor;

	public void PlayForward()
	{
		playedForward = true;
		tweenFactor = 1f;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		tweenFactor = 0f;
	}
}
