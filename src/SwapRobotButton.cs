/*
 * When pressed, asks DragonSpawner to swap the dragon, with the direction set by plussDragonType.
 */
using UnityEngine;


public class SwapRobotButton : MonoBehaviour {

	public bool plussDragonType = true;
	
	void OnPress(bool isDown){
		if(isDown){
			DragonSpawner.Instance.SwapDragon(plussDragonType);
		}
	}
}
