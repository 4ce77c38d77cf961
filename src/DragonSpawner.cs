using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps one Dragon per prefab index under this transform. A swap slides the new one in on y from
/// one marker and the old one out to the other.
/// </summary>
public class DragonSpawner : MonoBehaviour {

	[Serializable]
	public class BuyableDragonType {
		public string spriteName;
		public string spriteNameLocked;
		public Dragon prefab;
	}

	private InverseLerpGameTimer timerIn;
	private InverseLerpGameTimer timerOut;

	public GameObject inPosition;
	public GameObject outPosition;

	public BuyableDragonType[] dragonPrefabs;

	private int dragonType;

	//y position,z position of the starting point of the dragon
	//we don't have to store the x position, because dragons moves into left side
	private Vector3 dragonPosition;
	public float initialHeight = 5f;

	//for activeting and deactiveting dragon - prevent execute twice
	private Dragon oldDragon;
	private Dragon newDragon;
	//dragons in outside position
	private List<Dragon> robots = new List<Dragon>();
	//the position where the next dragon coming from
	private GameObject actualInPosition;
	
	// the position where will the current dragon move out of the screen
	private GameObject actualOutPosition;
	// Time in seconds for moving dragons
	public float robotSwapAnimitaionTime = 0.6f;

	//dragontype pluss or minus. going to left or right swipe we want the animation little bit change
	private bool dragonTypePluss = true;
	private bool firstRun = true;

	public int DragonType { get { return dragonType; } set { dragonType = value; } }

	private bool waitSwapAnimation = false;
	/// <summary>
	/// Set to true by DragonScrollScript.
	/// It is prevent click twice to change dragon 
	/// </summary>
	/// <value><c>true</c> if wait swap animation; otherwise, <c>false</c>.</value>
	public bool WaitSwapAnimation { get { return waitSwapAnimation; } set { waitSwapAnimation = value; } }

	private static DragonSpawner instance;
	public static DragonSpawner Instance {
		get {
			if(instance == null) {
				instance = GameObject.FindObjectOfType<DragonSpawner>();
			}

			return instance;
		}
		set {
			instance = value;
		}
	}

	private void Awake() {
		if (instance == null) {
			instance = this;
		}

		// The saved selection is used as an index into dragonPrefabs.
		dragonType = GameSettings.LoadInt(GameSettings.SettingsInt.RobotNumber, 0);
		timerIn = new InverseLerpGameTimer();
		timerOut = new InverseLerpGameTimer();
		timerIn.TimerHandler += OnTimerIn;
		timerIn.TimerBreakHandler += OnTimerInBreak;
		timerOut.TimerHandler += OnTimerOut;
	}

	/// <summary>
	/// Creates an inactive dragon for every type but the current one. Types already in the list are
	/// skipped, so a second call adds none.
	/// </summary>
	public void InitDragons() {
		for(int i = 0; i < dragonPrefabs.Length; i++) {
			if(i != dragonType) {
				CreateDragon(i);
			}
		}
	}


	private void Start() {
		if(firstRun) {
			dragonPosition = Dragon.Instance.transform.position;
			firstRun = false;

			// The markers take the dragon's x and z, so a swap moves dragons only on y.
			inPosition.transform.position = new Vector3(dragonPosition.x, inPosition.transform.position.y, dragonPosition.z);
			outPosition.transform.position = new Vector3(dragonPosition.x, outPosition.transform.position.y, dragonPosition.z);


			InitDragons();
		}
	}

	private void OnTimerInBreak() {
		EndSwapRobotAnimation();
	}

	private void OnTimerIn(float t, bool isEnd) {
		// Moves the new dragon on y from its entry marker to the resting spot as t goes from 0 to
		// 1.
		newDragon.transform.position = new Vector3(dragonPosition.x, Mathf.Lerp(actualInPosition.transform.position.y, dragonPosition.y, t), dragonPosition.z);
		if(isEnd) {
			EndSwapRobotAnimation();
		}
	}

	private void OnTimerOut(float t, bool isEnd) {
		oldDragon.transform.position = new Vector3(dragonPosition.x, Mathf.Lerp(dragonPosition.y, actualOutPosition.transform.position.y, t), dragonPosition.z);
	}

	/// <summary>
	/// Snaps the new dragon onto the exact resting spot, deactivates the old one and allows the
	/// next swap.
	/// </summary>
	private void EndSwapRobotAnimation() {
		
		newDragon.transform.position = dragonPosition;
		oldDragon.DeactiveRobot();
		timerIn.StopTimer();
		timerOut.StopTimer();
		waitSwapAnimation = false;
	}

	/// Spawn the new dragon into this.transform.position
	public Dragon SpawnDragon() {
		// Places the dragon initialHeight above the spawner, 5 units with the default.
		Vector3 heightOffset = new Vector3(0, initialHeight, 0);

		Dragon obj = Instantiate(dragonPrefabs[dragonType].prefab, transform.position + heightOffset, Quaternion.identity) as Dragon;
		obj.transform.parent = transform;
		obj.DragonType = dragonType;
		robots.Add(obj);
		return obj;
	}

	private void CreateDragon(int dragonType) {
		Dragon robot = null;
		foreach(Dragon robi in robots) {
			if(robi.DragonType == dragonType) {
				robot = robi;
			}
		}

		if(robot == null) {
			Dragon obj = Instantiate(dragonPrefabs[dragonType].prefab, outPosition.transform.position, Quaternion.identity) as Dragon;
			robots.Add(obj);
			obj.transform.parent = transform;
			obj.DragonType = dragonType;
			// Parked at the out marker and kept inactive until a swap brings it in.
			obj.DeactiveRobot();
		}
	}

	// spawn the dragon, because it exist or not.
	private void CreateDragon() {
		newDragon = null;
		SwapDragonType();
		// The new type is saved before the dragon is found or spawned.
		GameSettings.Save(GameSettings.SettingsInt.RobotNumber, dragonType);
		foreach(Dragon robot in robots) {
			if(robot.DragonType == dragonType) {
				newDragon = robot;
				newDragon.ActiveRobot();
			}
		}
		if(newDragon == null) {
			newDragon = SpawnDragon();
		}

		//dispose the shield left under the spawner
		Shield shield = GetComponentInChildren<Shield>();
		if(shield != null) {
			ObjectManager.Instance.Dispose(shield);
		}
	}

	/// <summary>
	/// Wraps the index. With 4 prefabs, stepping up from 3 gives 0 and stepping down from 0 gives
	/// 3. The direction also decides which marker the new dragon enters from and which the old one
	/// leaves toward.
	/// </summary>
	private void SwapDragonType() {
		if(dragonTypePluss) {
			if(dragonType < (dragonPrefabs.Length-1)) {
				dragonType++;
			} else {
				dragonType = 0;
			}
			actualInPosition = outPosition;
			actualOutPosition = inPosition;
		} else {
			if(dragonType > 0) {
				dragonType--;
			} else {
				dragonType = (dragonPrefabs.Length-1);
			}
			actualInPosition = inPosition;
			actualOutPosition = outPosition;
		}
	}

	public Action<int> dragonSwappedHandler;

	//is only switch to next or prev in the GetNextOrPrevRobot
	//we need to create new dragon every time because in inactive state we prevent the game controller to
	// - set up the dragon in the dragon list.
	// - the camera follow the dragon
	//we want this dragon active now in this method
	public void SwapDragon(bool dragonTypePluss) {
		// Swipes are ignored while a swap is running; EndSwapRobotAnimation clears the flag.
		if(!waitSwapAnimation) {
			waitSwapAnimation = true;
			
			oldDragon = Dragon.Instance;
			this.dragonTypePluss = dragonTypePluss;
			CreateDragon();

			newDragon.transform.position = actualInPosition.transform.position;
			oldDragon.transform.position = actualOutPosition.transform.position;

			timerIn.StartTimer(robotSwapAnimitaionTime);
			timerOut.StartTimer(robotSwapAnimitaionTime);

			//reset reference for Dragon.Instance
			Dragon.Instance = newDragon;

			GameController.Instance.SwapDragon(oldDragon, newDragon);
			Dragon.Instance.animator.Play("robi_menu");
			MenuController.Instance.BuyNewRobot();

			// Listeners get the index that SwapDragonType has already changed.
			if(dragonSwappedHandler != null) {
				dragonSwappedHandler(dragonType);
			}
		}
	}
}
