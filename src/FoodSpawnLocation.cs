/*
 * A food spawn point that can force the lane for its obstacle's food.
 */
using UnityEngine;

public class FoodSpawnLocation : MonoBehaviour {

	public bool isOverridePosition = false;
	public Positions.PositionType overridePosition = Positions.PositionType.Center;
}
