/*
 * Tags a module with a name; the enum has explicit numbers so stored values stay fixed if members
 * are reordered.
 */
using UnityEngine;

public class ModulNames : MonoBehaviour {
	public ModulName modulName;

	public enum ModulName {
			None = 0,
			LavaDrop = 1,
			RotateCubes = 2,
			RotateOneCube = 3,
			SlideBox = 4,
			SlideFromDown = 5,
			SlideFromUp = 6,
			SlitSlide = 7,
			SwitchDownButton = 8,
			SwitchUpButton = 9,
			SwitchTwoSpark = 10,
			VerticalLasers = 11,
			EnemyRobots = 12
	}
}
