// Stand-in for NGUI's NGUITools: only the UI sound volume, kept as a value.
using UnityEngine;

public static class NGUITools
{
	static NGUITools()
	{
		Engine.Resetting += () => { soundVolume = 1f; };
	}

	public static float soundVolume { get; set; } = 1f;
}
