// Stand-in for NGUI's UITweener: playing enables it; animates nothing.
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public void PlayForward()
	{
		enabled = true;
	}

	public void ResetToBeginning()
	{
	}
}
