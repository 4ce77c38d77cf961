/*
 * Moves the game camera along a curve-timed transition to its parent slot, zooms its field of view
 * over a set time, and shakes it with a decaying random offset. It also plays music and sounds on
 * game state changes. BeginTransitionToCameraSlot, Zoom and Shake only set state, and Update
 * advances each active effect every frame on its own. Awake must run before these calls, since it
 * finds the Camera and the parent slot they use.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    //atcatolási beállítások
	public AnimationCurve transitionCurve;	
	public AudioPlayerController soundPlayer;	
	public AudioListener gameCameraAudioListener;
	
	private float transitionTime;
	private float transitionStartTime;
	
	private bool moving;	
	private bool zooming;	
	private float zoomActualTime;
	private float zoomEndTime;	
	private float zoomEndValue;
	private float zoomActualValue;
	
	//shake beállítások
	private float shakeValue;
	private float shakeAmount;
	private float decreaseFactor;
	
	private bool isShake = false;
	
	private Vector3 startPosition;
	private Quaternion startRotation;
	
	private Transform cameraSlot;
	private Camera gameCamera;

	private static GameCamera instance;
	public static GameCamera Instance {
		get {
			if(instance == null) {
				instance = GameObject.FindObjectOfType<GameCamera>();
			}
			return instance;
		}
	}
	
	public void Awake () {

		gameCamera = GameCamera.Instance.GetComponent<Camera>();
		if (gameCameraAudioListener == null) {
			gameCameraAudioListener = gameCamera.GetComponent<AudioListener> ();
		}
		
		cameraSlot = transform.parent;		
		if(transitionCurve.keys.Length > 0) {
			// The transition lasts until the curve's last key time; keys at 0 and 1.5 give a 1.5
			// second move, and an empty curve gives 0.
			transitionTime = transitionCurve.keys[transitionCurve.keys.Length-1].time;
		} else {
			transitionTime = 0;
		}
		zooming = false;
	}

	public void Start() {
        GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
        if (instance == null)
        {
            instance = this;
        }
	}

    public void PlayMusicAndAmbient() {
        soundPlayer.PlayLoopingSounds("ambient");
        soundPlayer.PlayLoopingSounds("ingame_music");
		
    }
	
	void Init() {
		float defaultFov = 45f;
		float defaultRatio = 16f / 9f;
		gameCamera.fieldOfView = (defaultFov * defaultRatio / (gameCamera.pixelWidth / gameCamera.pixelHeight));
	}

	void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState) {
		if (newState == GameController.GameState.MainMenu) {
			moving = false;
		}
		if (newState == GameController.GameState.End) {
			Shake(0.7f, 0.3f, 1f);
            soundPlayer.StopLoopingSounds("ingame_music");
        }
		if (oldState == GameController.GameState.MainMenu && newState == GameController.GameState.Playing) {
			soundPlayer.PlaySounds("start");
		}
		if (oldState == GameController.GameState.End && newState == GameController.GameState.Playing) {
            soundPlayer.PlayLoopingSounds("ingame_music");
        }
		// Leaving End for either Playing or MainMenu restarts the music stopped on End.
		if (oldState == GameController.GameState.End && newState == GameController.GameState.MainMenu)
		{
			soundPlayer.PlayLoopingSounds("ingame_music");
		}
	}

	void Update()
	{
		if (moving) {			
			// The curve is sampled at elapsed seconds and used directly as the blend factor. The
			// slot's pose is read every frame, so a moving slot is followed.
			float transitionFactor = transitionCurve.Evaluate(Time.time - transitionStartTime);		
			Vector3 pos = Vector3.Lerp(startPosition, cameraSlot.position, transitionFactor);
			Quaternion rot = Quaternion.Slerp(startRotation, cameraSlot.rotation, transitionFactor);

			transform.position = pos;
			transform.rotation = rot;
			// Stops once elapsed time reaches the last key; the camera ends exactly on the slot
			// only if the curve's final value is 1.
			if(transitionStartTime + transitionTime <= Time.time) {
				moving = false;
			}
		}
		
		if(zooming) {
			// With Zoom(30, 2) called at time 10 from 45 degrees, the factor is 0.5 at time 11 and
			// the view is 37.5; at time 12 the factor reaches 1 and zooming stops.
			float value = Mathf.InverseLerp(zoomActualTime, zoomEndTime, Time.time);
			gameCamera.fieldOfView = Mathf.Lerp(zoomActualValue, zoomEndValue, value);
			if(value >= 1)
			{				
				zooming = false;
				gameCamera.fieldOfView = zoomEndValue;
			}
		}

		//shake
		if(isShake != false) {
			if (shakeValue > 0)
			{				
				// Shake moves the Camera's own local position, not this transform, so it does not
				// fight the slot transition; it is put back to zero when shaking stops.
				this.gameCamera.transform.localPosition = Random.insideUnitSphere * shakeAmount;
				// shakeValue is a countdown: with the defaults 0.7 and factor 1 the shake lasts
				// about 0.7 seconds at a constant radius of 0.3.
				shakeValue -= Time.deltaTime * decreaseFactor;
			} else {
				shakeValue = 0f;
				this.gameCamera.transform.localPosition = Vector3.zero;
				isShake = false;
			}
		}
	}

	public void BeginTransitionToCameraSlot()
	{
		// The current pose becomes the start, so the move begins from wherever the camera is.
		startPosition = transform.position;
		startRotation = transform.rotation;
		transitionStartTime = Time.time;
		moving = true;
	}

	public void Zoom(float value, float time) {
		zooming = true;

		// Starting from the current field of view lets a new Zoom take over mid-zoom without a
		// jump.
		zoomActualValue = gameCamera.fieldOfView;
		zoomEndTime = time + Time.time;
		zoomActualTime = Time.time;
		zoomEndValue = value;
	}

	public void Shake(float shake = 0.7f, float shakeAmount = 0.3f, float decreaseFactor = 1f) {
		// Calling Shake while shaking overwrites the countdown, restarting it rather than adding
		// to it.
		this.shakeValue = shake;
		this.shakeAmount = shakeAmount;
		this.decreaseFactor = decreaseFactor;
		isShake = true;
	}
}
