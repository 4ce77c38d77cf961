using UnityEngine;

public class Food : PooledObject {

	/// <summary>
	/// true,than not empty obstacle ends - this food is used for dragon movement
	/// </summary>
	public bool isNotEmptyObstacleEnd = false;

	private Animator animator;
	public AudioPlayerController audioPlayerController;

	public void Awake() {
		animator = GetComponentInChildren<Animator>();
	}

	/// <summary>
	/// Pooled objects pass through OnEnable on every reuse, so the idle animation restarts each
	/// time. The random name is not unique.
	/// </summary>
	public void OnEnable() {
		
		//show the name in editor
		gameObject.name = "Food " + Random.Range(0,1000);
		animator.Play("food_idle");
	}

	/// <summary>
	/// Called by the Dragon GameObject when the food is eaten.
	/// </summary>
	public void EatFood() {
		// FoodManager expects this food to be at the head of its queue when it is reported.
		ObjectManager.Instance.Dispose(this);
		GameController.Instance.FoodManager.FoodEaten(this);
	}

	internal void FoodEatenAnimationFinished() {
		ObjectManager.Instance.Dispose(this);
	}
}
