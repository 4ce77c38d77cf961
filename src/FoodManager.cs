/*
 * Spawns food at each obstacle's spawn locations at a chosen lane height and keeps a
 * first-in-first-out queue of uneaten food, so callers can ask for the next target. Spawning
 * enqueues the food and raises FoodSpawnedHandler; FoodEaten dequeues it and raises
 * FoodEatenHandler, so food must be eaten in spawn order. A lane holds for a random run of spawns
 * and then switches. A spawn location can override the lane, and OnlySpawnCenter forces the center
 * lane.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FoodManager : MonoBehaviour {

	private static FoodManager instance;
	public static FoodManager Instance {
		get {
			if(instance == null) {
				instance = GameObject.FindObjectOfType<FoodManager>();
			}

			return instance;
		}
	}

	private Queue<Food> upcomingFoods = new Queue<Food>();

	public Food foodPrefab;

	public int minimumFoodInSameLane = 3;
	public int maximumFoodInSameLane = 7;
	private int remainingFoodInSequence;
	private Positions.PositionType curerntLane = Positions.PositionType.Center;

	public Action<Food> FoodSpawnedHandler;
	public Action<Food> FoodEatenHandler;

	private bool onlySpawnCenter;

	public bool OnlySpawnCenter {set {
			DebugIf.Log("Food mostantól center: " + value);
			onlySpawnCenter = value;
		}
	}

	public void SpawnNextFood(Obstacle obstacle) {

		if(onlySpawnCenter) {
			curerntLane = Positions.PositionType.Center;

		} else {
		
			//random food spawn position
			bool isOverridePosition = false;	
			if(obstacle.FoodSpawnLocations != null && obstacle.FoodSpawnLocations.Length > 0) {
			
				// Only the first spawn location's override flag is read, and its lane applies to
				// every food spawned for this obstacle.
				if(obstacle.FoodSpawnLocations[0].isOverridePosition) {
					isOverridePosition = true;
				}
			}
				
			if(!isOverridePosition) {
				if(remainingFoodInSequence <= 0) {
					ChangeLane();
				}
			} else {
				curerntLane = obstacle.FoodSpawnLocations[0].overridePosition;
			}
		}

		// One step of the run is used per obstacle, even when it has several spawn locations.
		// Forced-center and override spawns also count down.
		remainingFoodInSequence--;

		for(int i = 0; i < obstacle.FoodSpawnLocations.Length; i++) {

			Vector3 foodSpawnLocation = obstacle.FoodSpawnLocations[i].transform.position;
			Transform laneTransform = Positions.Instance.GetPosition(curerntLane);
			float x = foodSpawnLocation.x;
			float y = laneTransform.position.y;
			float z = foodSpawnLocation.z;

			//Don't  move with the item content
			Food food = SpawnFoodForPosition(new Vector3(x, y, z));
			
			obstacle.foodHasBeenSpawned = true;
			//this food is important, because it
			//prevent the dragon to reach right side
			//because it moves with the obstacle box item content
			if(!obstacle.isObstacleEmpty) {
				// On a non-empty obstacle only the last food spawned is marked as its end.
				if(i == obstacle.FoodSpawnLocations.Length-1) {
					food.isNotEmptyObstacleEnd = true;
				} else {
					food.isNotEmptyObstacleEnd = false;
				}

			//because it's an empty obstacle, no food of it ends a not empty obstacle.
			} else {
				food.isNotEmptyObstacleEnd = false;
			}

			//place new food to the parent attribute
			food.transform.parent = obstacle.FoodSpawnLocations[i].transform;
			
		}
	}

	public Food SpawnFoodForPosition(Vector3 position) {
		Food food = ObjectManager.Instance.Create(foodPrefab, position, Quaternion.identity) as Food;

		FoodSpawned(food);
		return food;
	}

	private void ChangeLane() {
		// Example: with min 3 and max 7 the run is 3 to 7 inclusive, because the int overload of
		// Random.Range excludes its upper bound.
		remainingFoodInSequence = UnityEngine.Random.Range(minimumFoodInSameLane, maximumFoodInSameLane + 1);
		
		//Generate food spawn position: previous was up
		int newLineLocation = UnityEngine.Random.Range(0, 2);

		// The new lane is always one of the two lanes other than the current one, each with equal
		// chance.
		if(curerntLane == Positions.PositionType.Up) {
			//center or down
			if (newLineLocation == 0) {
				curerntLane = Positions.PositionType.Center;
			} else {
				curerntLane = Positions.PositionType.Down;
			}
			
		}else if(curerntLane == Positions.PositionType.Center) {
			//up or down
			if (newLineLocation == 0) {
				curerntLane = Positions.PositionType.Up;
			} else {
				curerntLane = Positions.PositionType.Down;
			}
		} else if(curerntLane == Positions.PositionType.Down) {
			//up or center
			if (newLineLocation == 0) {
				curerntLane = Positions.PositionType.Up;
			} else {
				curerntLane = Positions.PositionType.Center;
			}
		}
	}

	

	public void FoodSpawned(Food foodInstance) {
		upcomingFoods.Enqueue(foodInstance);

		if(FoodSpawnedHandler != null) {
			FoodSpawnedHandler(foodInstance);
		}

	}

	public void FoodEaten(Food eatenFoodInstance) {
		// Assumes the eaten food is the oldest one queued. A mismatch is logged, but the dequeued
		// food is still removed. Calling this with an empty queue throws.
		Food nextFoodInstance = upcomingFoods.Dequeue();

		if(nextFoodInstance != eatenFoodInstance) {
			DebugIf.LogError("EatenFood nem egyenlő a következő Food-dal.");
			DebugIf.LogError("Ennek nem szabadna megtörténnie.");
		}

		if(FoodEatenHandler != null) {
			FoodEatenHandler(eatenFoodInstance);
		}
	}

	public bool HasNextFood() {
		return (upcomingFoods.Count != 0);
	}

	public int GetUpcomingFoodsCount() {
		return upcomingFoods.Count;
	}

	public Food GetNextFood() {
		if(upcomingFoods.Count > 0) {
			return upcomingFoods.Peek();
		} else {
			return null;
		}
	}

	/// <summary>
	/// Disposes every queued food through the ObjectManager and empties the queue without raising
	/// any handler.
	/// </summary>
	public void Clear() {
		Food[] foods = GetAllFood();

		for(int i = 0; i < foods.Length; i++) {
			ObjectManager.Instance.Dispose(foods[i]);
		}
		upcomingFoods.Clear();
	}

	/// <summary>
	/// Returns a copy in queue order, oldest first; changing the array does not change the queue.
	/// </summary>
	public Food[] GetAllFood() {
		Food[] foods = new Food[upcomingFoods.Count];
		upcomingFoods.CopyTo(foods, 0);
		return foods;
	}

}
