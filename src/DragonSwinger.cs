/*
 * Bobs this child object up and down around its parent's position while the game state is Playing.
 * The bob uses the sine of an angle that grows by swingPeriodTime radians per second. Its
 * amplitude is swingMaxOffset scaled by a dampening factor. That factor ramps from 0 to 1 over
 * unDampeningTime after each food is eaten, and shrinks toward 0 as the parent DragonMover's
 * target food comes within dampeningDistace.
 */
using UnityEngine;

public class DragonSwinger : MonoBehaviour {

	
	[SerializeField]
	public float swingPeriodTime = 5;
	[SerializeField]
	public float swingMaxOffset = .4f;
	[SerializeField]
	public float dampeningDistace = 8;
	[SerializeField]
	public float unDampeningTime = .5f;
	
	private float currSwingAngle = 0;
	private float initialDampening;
	private float foodEatenTime;
	
	private DragonMover dragonMover;


	private void Awake () {
		dragonMover = transform.parent.GetComponent<DragonMover>();
	}
	
	// Use this for initialization
	private void Start () {
		// Without a GameController the component disables itself, so Update never reads the
		// missing instance.
		if(GameController.Instance == null) {
			enabled = false;
			return;
		}

		GameController.Instance.FoodManager.FoodEatenHandler += FoodEaten;

		GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
	}

	private void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState) {
		if(newState == GameController.GameState.End) {
			//Moves the marker for the swinging in the parent dragon, because the hand animation moved hit too
			transform.position = new Vector3(transform.parent.position.x, transform.parent.position.y, transform.position.z);
		}
	}

	
	private void Update () {
		if(GameController.Instance.State != GameController.GameState.Playing) {
			return;
		}
		
		float dampening = 1;
		dampening = CalculateUnDampening();
		dampening = CalculateDampeningFromDistance(dampening);

		currSwingAngle += swingPeriodTime * Time.deltaTime;
		
		float swingOffset = Mathf.Sin(currSwingAngle) * swingMaxOffset * dampening;
		
		transform.position = new Vector3(transform.parent.position.x, transform.parent.position.y + swingOffset, transform.position.z);

	}


	public void FoodEaten(Food food) {
		foodEatenTime = Time.time;
	}
	
	float CalculateUnDampening() {
		float dampening = 1;
		// Example: with unDampeningTime 0.5, a frame 0.25 s after eating gives 0.5, and from 0.5 s
		// onward the factor stays 1.
		if (Time.time < foodEatenTime + unDampeningTime) {
			dampening = Mathf.InverseLerp(foodEatenTime, foodEatenTime + unDampeningTime, Time.time);
		}
		return dampening;
	}
	
	float CalculateDampeningFromDistance(float currentDampening) {
		if(dragonMover.TargetFood != null) {
			//dampen the swinging when dragon is approaching the food to it's y position
			Food food = dragonMover.TargetFood;

			if(food != null) {
				float distance = Vector3.Distance(food.transform.position, transform.position);
				
				// Inside the radius, the factor stored while the food was last outside is scaled
				// by distance. For example, distance 4 of 8 with a stored 1 gives 0.5.
				if(distance < dampeningDistace) {
					float t = Mathf.InverseLerp(0, dampeningDistace, distance);
					currentDampening = Mathf.Lerp(0, initialDampening, t);
					
				}else {
					initialDampening = currentDampening;
				}
			}
		}
		
		return currentDampening;
	}

}
