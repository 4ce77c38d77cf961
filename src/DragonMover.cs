using UnityEngine;

/// <summary>
/// Drives the dragon's position in three independent modes: chasing the target food on y, sliding
/// from the menu spot on local x and z, and falling.
/// </summary>
public class DragonMover : MonoBehaviour {
	/// <summary>
	///  Scipt that controls the movement of the player (Robot).
	///  Handles the robot's vertical position. It goes to the relative height to which the next food item is at.
	///  Also controls it while falling and transition to the MenuGame from Menu.
	/// </summary>
	// a food that is not eaten yet
	private Food targetFood;
	private Vector3 initialPosition;

	private float initialHeight, initialFoodDistance;
	private float initialLocalX, initialLocalZ;
	// Time when we start the transition
	private float transitionStartedTime;

	//switch on or off
	private bool chaseFood;

	//The robot moves from fixed menu position to the GameController object in this many seconds
	[SerializeField]
	public float transitionFromMenuToGameTime = 2;

	//Move the robot towards the next food item. it is handled in the Update function.
	private bool transitioning;
	private bool falling;

	//Set the falling speed (2 by default)
	public float fallSpeed = 2;

	private Dragon dragon;
	private Collider dragonCollider;
	//set by DragonHitDetector script - this is the floor collider
	private bool existsFloorCollider;

	private static DragonMover instance;

	/// <summary>
	/// Gets the target food so the script that controls the animation
	/// can ask for destination faster, than the dragon moves, so both food
	/// and dragon moves at the same time.
	/// </summary>
	/// <value>The target food.</value>
	public Food TargetFood { get { return targetFood; } }

	/// <summary>
	/// Sets the switch for other scripts - it's called when a MainItemBox is touched by the Dragon.
	/// </summary>
	/// <value>The chase food.</value>
	public bool ChaseFood { get { return chaseFood; } set { chaseFood = value; } }
	/// <summary>
	/// Set true when the floor collider, boxcollider on anything and killer collider touches the dragon
	/// </summary>
	/// <value>The exists floor collider.</value>
	public bool ExistsFloorCollider { get { return existsFloorCollider; } set { existsFloorCollider = value; } }

	/// <summary>
	/// Stored on the current Dragon, so this follows Dragon.Instance when the spawner swaps
	/// dragons.
	/// </summary>
	public static DragonMover Instance {
		get { return Dragon.Instance.drangonMoverInstance; }
		set { Dragon.Instance.drangonMoverInstance = value; }
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		dragonCollider = GetComponentInChildren<Collider>();
		if(dragonCollider == null) {
			DebugIf.LogError("Nincs a roboton Collider.");
		}

		dragon = GetComponent<Dragon>();
	}

	/// <summary>
	/// Every frame, handles the vertical position of the Dragon.
	/// </summary>
	public void Update() {
		if(chaseFood && targetFood != null) {
			//Look for the distance between the dragon and the food.
			float foodDistance = targetFood.transform.position.x - transform.position.x;
			// t goes from 0 when the target was picked to 1 when the food reaches the dragon's x.
			// Example: initial distance 10 and current distance 4 give t 0.6, so height is 60% of
			// the way to the food's y. InverseLerp clamps t to 0..1.
			float t = Mathf.InverseLerp(initialFoodDistance, 0, foodDistance);
			//Somewere inbetween the dragon and the arget food position, by the distance from 
			//Calculate the new height where the dragon needs to be in order to match it's height with the food
			//We want the dragon to be the same height as the food at rhe moment when it eats it.
			float actualHeight = Mathf.Lerp(initialHeight, targetFood.transform.position.y, t);

			transform.position = new Vector3(transform.position.x, actualHeight, transform.position.z);

			// Passing the food on x eats it. That raises FoodEaten, which picks the next target
			// through ChangeTargetFood.
			if(transform.position.x >= targetFood.transform.position.x) {
				targetFood.EatFood();
			}
		}


		if(transitioning) {
			// Transitioning from menu to playing state
			Vector3 position = transform.localPosition;
			// Example: started at 3.0 with a 2 second transition, at 4.0 t is 0.5 and local x and
			// z are halfway to 0. Only x and z move here; y stays with the chase.
			float t = Mathf.InverseLerp(transitionStartedTime, transitionStartedTime + transitionFromMenuToGameTime, Time.time);
			//x
			position.x = Mathf.Lerp(initialLocalX, 0, t);

			//z
			position.z = Mathf.Lerp(initialLocalZ, 0, t);
			
			transform.localPosition = position;

			//fixes floating point errors
			if(t >= 1) {
				transitioning = false;
			}
		}

		if(falling) {
			//Move the dragon down
			Vector3 position = transform.localPosition;
			// Drops fallSpeed units per second in local space until the hit detector reports the
			// floor.
			position.y = position.y - (fallSpeed * Time.deltaTime);
			transform.localPosition = position;

			if(existsFloorCollider) {
				falling = false;
				// Reset so an earlier floor contact cannot end the next fall at once.
				existsFloorCollider = false;
				DebugIf.Log("Ütközés a földdel.");
				dragon.FloorTouchedWhenFalling();
			}
		}
	}

	void Start() {
		GameController.Instance.FoodManager.FoodSpawnedHandler += OnFoodSpawned;
		GameController.Instance.FoodManager.FoodEatenHandler += OnFoodEaten;
		GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
	}

	/// <summary>
	/// Coming from End, the dragon is first placed at the center point's height. End, or a return to
	/// the main menu, drops the target so Update stops chasing.
	/// </summary>
	public void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState) {
		if(newState == GameController.GameState.Playing) {
			/// Previously End, and now will a new element slide in from left side of the screen - the actual point is the center!
			if(oldState == GameController.GameState.End) {
				transform.position = new Vector3(transform.position.x, Positions.Instance.centerPoint.position.y, transform.position.z);
			}

			// These are the start values that the transition lerps to 0.
			initialLocalX = transform.localPosition.x;
			initialLocalZ = transform.localPosition.z;

			transitionStartedTime = Time.time;

			chaseFood = true;
			transitioning = true;
			falling = false;
		} else if(newState == GameController.GameState.End || newState == GameController.GameState.MainMenu) {
			DebugIf.Log("Target food kinullázva: " + targetFood);
			targetFood = null;
			chaseFood = false;
			transitioning = false;
			falling = false;
		}
	}


	private void OnDestroy() {
		
		if ((GameController.Instance != null)
		    && (GameController.Instance.FoodManager.FoodSpawnedHandler != null)) {
			GameController.Instance.gameStateChangedHandler -= OnGameStateChanged;
			GameController.Instance.FoodManager.FoodSpawnedHandler -= OnFoodSpawned;
			if ((GameController.Instance.FoodManager.FoodEatenHandler != null)) { 
				GameController.Instance.FoodManager.FoodEatenHandler -= OnFoodEaten;
			}
		}
	}

	public void OnFoodSpawned(Food food) {
		ChangeTargetFood();
	}

	public void OnFoodEaten(Food food) {
		ChangeTargetFood();
	}

	/// <summary>
	/// Spawning and eating both reread the queue head, so the target is always the oldest uneaten
	/// food. Height and distance are captured now, so the chase starts from where the dragon is at
	/// this moment. On an empty queue the target becomes null and the old start values are kept.
	/// </summary>
	private void ChangeTargetFood() {
		//Every time the player eats a food, we planned a new fitting food to the next active dragonmoverbox item on the other side of the screen
		targetFood = GameController.Instance.FoodManager.GetNextFood();
		if(targetFood != null) {
			initialHeight = transform.position.y;
			initialFoodDistance = targetFood.transform.position.x - transform.position.x;
		}
	}

	/// <summary>
	/// Chasing must stop, otherwise Update would keep setting y to the food height during the fall.
	/// </summary>
	public void BeginFalling() {
		chaseFood = false;
		falling = true;
	}
}
