/*
 * Runs the retry monitor when a run ends. On the End state it either continues automatically
 * (auto-save mode) or, after 2 seconds, shows a countdown of maximumClickTime seconds with the
 * revive cost, a video-ad button and the nearest leaderboard score. Two NormalGameTimer instances
 * drive it: timer updates the countdown, and when time runs out it hides the monitor and starts
 * animationTimer. animationTimer waits for AnimationFinisd and then sets speedOverride back to
 * oldSpeed. ContinueGameButton sets ContinueGame and calls HideMonitor when a continue goes
 * through.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using System.Text;

public class ContinueGamePanelController : MonoBehaviour {
	
	public Texture2D emptyProfilePicture;
	public GameObject monitorMesh;
	public UILabel timeLabel;
	public UISlider timeSlider;
	public UILabel saveLabel;
	public UILabel friendScoreLabel;
	public UITexture friendProfileTexture;
	public UILabel friendNameLabel;
	public UIWidget friendScoreWidget;
	public UIWidget loadingWidget;
	public UILabel costLabel;
	public GameObject videoAdButtonToHide;
	
	/// <summary>
	/// Time.time at which the countdown runs out, set to now plus maximumClickTime each time the
	/// monitor is shown.
	/// </summary>
	float endTime;
	/// <summary>
	/// When true, ShowMonitor skips the monitor and continues automatically, and OnTimer keeps
	/// updating even while hidden.
	/// </summary>
	bool isAutoClickSave = false;
	
	/// <summary>
	/// The cost label's initial text, captured in Awake and used as a string.Format pattern with
	/// the revive cost as its only argument.
	/// </summary>
	string costFormat;

	/// <summary>
	/// speedOverride saved by AutoSaveClick and written back by AutoClickAfter and
	/// OnAnimationTimer.
	/// </summary>
	float oldSpeed;
	
	NormalGameTimer timer;
	NormalGameTimer animationTimer;
    private static ContinueGamePanelController instance;
	float currentSpeed = 0;
	bool continueGame = false;
	
	public int maximumClickTime = 7;
	/// <summary>
	/// Seconds after endTime from which OnAnimationTimer finishes the down animation instead of
	/// re-firing its trigger.
	/// </summary>
	public int endAnimationTime = 2;
	/// <summary>
	/// Starts false, so the HideMonitor call in Start still raises hideRetryMonitorHandler and
	/// hides the mesh.
	/// </summary>
	bool isHidden = false;

	/// <summary>
	/// Cleared on every show and before an auto continue; set from outside through AnimationFinisd
	/// and polled by OnAnimationTimer.
	/// </summary>
	bool animationFinisd = false;
	
	public bool AutoClickSave{
		get{
			return isAutoClickSave;
		}
		set{
			isAutoClickSave = value;
		}
	}
	
	public static ContinueGamePanelController Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<ContinueGamePanelController>();
			}
			return instance;
		}
	}
	
	public float CurrentSpeed
	{
		get{
			return currentSpeed;
		}
		set{
			currentSpeed = value;
		}
	}
	
	public bool ContinueGame
	{
		get{
			return continueGame;
		}
		set{
			continueGame = value;
		}
	}
	
	public bool AnimationFinisd
	{
		get{
			return animationFinisd;
		}
		set{
			animationFinisd = value;
		}
	}

	/// <summary>
	/// Must run before WaitShowRetryMonitor, because that method formats costLabel from the
	/// costFormat captured here.
	/// </summary>
	public void Awake () {
		timer = new NormalGameTimer();
		animationTimer = new NormalGameTimer();
		
		costFormat = costLabel.text;
		
		timer.TimerHandler += OnTimer;
		animationTimer.TimerHandler += OnAnimationTimer;
	}

	/// <summary>
	/// Polls animationFinisd. Before endTime + endAnimationTime it re-fires the down-end trigger
	/// and restores the speed each time the flag is set; after that it tells the dragon the
	/// animation finished and stops itself. Example: with endTime 10 and endAnimationTime 2, a tick
	/// at 11.5 only re-fires the trigger, and a tick at 12 finishes.
	/// </summary>
	void OnAnimationTimer (float arg1, bool arg2) {
		if(endTime + endAnimationTime <= Time.time)
		{
			if(animationFinisd == true){
				Dragon.Instance.DownAnimationFinished();
				animationTimer.StopTimer();
				GameVariables.Instance.speedOverride = oldSpeed;
			}
		}else{
			if(animationFinisd == true)
			{
				Dragon.Instance.animator.SetTrigger("robi_down_end_trigger");
				GameVariables.Instance.speedOverride = oldSpeed;
			}
		}
	}
	
	/// <summary>
	/// The label adds 1 before truncating, so 2.3 seconds left shows 3. The slider falls from 1 to
	/// 0 over the maximumClickTime seconds before endTime. At zero it hides the monitor, fires the
	/// down trigger, starts animationTimer and stops this timer.
	/// </summary>
	void OnTimer (float arg1, bool arg2) {
		if(isHidden == false || isAutoClickSave == true)
		{
			timeLabel.text = Convert.ToString((int)((endTime-Time.time) + 1));
			
			float a = Mathf.InverseLerp(endTime-maximumClickTime,endTime,Time.time);
			timeSlider.value = (1 - a);
			
			if(endTime <= Time.time)
			{
				HideMonitor();
				Dragon.Instance.animator.SetTrigger("robi_down_end_trigger");
				animationTimer.StartTimer(0.5f);
				timer.StopTimer();
			}
		}
	}
	
	/// <summary>
	/// Hides the monitor at once so it is not visible before the first End state.
	/// </summary>
	void Start()
	{
		GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
		HideMonitor();
		if(instance == null)
		{
			instance = this;
		}
	}
	
	void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState)
	{
		
		if(newState == GameController.GameState.End){
			ShowMonitor();
		}
		
		if(oldState == GameController.GameState.End && newState == GameController.GameState.MainMenu)
		{
			HideMonitor();
		}		
	}
	
	/// <summary>
	/// Auto-save path: sets speedOverride to 0 and continues after 3.5 seconds without showing the
	/// monitor.
	/// </summary>
	void AutoSaveClick(){
		oldSpeed = GameVariables.Instance.speedOverride;
		GameVariables.Instance.speedOverride = 0;
		StartCoroutine(AutoClickAfter(3.5f));
	}

	IEnumerator AutoClickAfter(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		animationFinisd = false;
		ContinueGameButton.Instance.ContinueGame();
		GameVariables.Instance.speedOverride = oldSpeed;
	}
	
	/// <summary>
	/// Shows the video-ad button only while hasUsedVideoReward is false (RewardVideoButton sets it)
	/// and a reward video is loaded for the RewardVideo placement.
	/// </summary>
	void SetupVideoAd() {
		bool success = true;
		if (GameVariables.Instance.hasUsedVideoReward){
			DebugIf.Log("Játékos már elhasználta a videó reward-ját.");
			success = false;
		}
		else if(!AdManager.Instance.IsRewardVideoLoaded(Plugins.AdPlacements.RewardVideo.ToString())) {
			success = false;
		}
		DebugIf.Log("Results monitor megejent, videó betöltve: " + success);
		if(success) {
			videoAdButtonToHide.SetActive(true);
		}
		else {
			videoAdButtonToHide.SetActive(false);
		}
	}
	
	/// <summary>
	/// Chain of callbacks: all-time leaderboard, then logged-in player, then LeaderboardHelper's
	/// neighbours around this run's totalEnergyEaten. Element 1 is preferred over element 0. With
	/// neither, with fewer than two elements, or on any failure, the loading widget stays up. The
	/// beaten players go to UnlockFriendAchievements.
	/// </summary>
	void LoadNearestFriendScore() {
		DebugIf.Log("ContinuePanel - Pontok letöltése...");
		
		PluginManager.Instance.GamePlatform.LoadLeaderboardData("leaderboard", LeaderboardData.TimeScope.AllTime, true, true, (result) => {
			DebugIf.Log("ContinuePanel - Leaderboard Data lejött, success: " + result.success);
			if(result.success)
			{
				if(result.leaderboard == null){
					DebugIf.Log("Leaderboard valahogy null, megszakítás...");
					return;
				}
				DebugIf.Log("ContinuePanel - Belépett játékos lekérése.");
				PluginManager.Instance.GamePlatform.GetLoggedInPlayer((player) => {
					if(player == null){
						DebugIf.Log("Nincs játékos belépve, művelet megszakítva.");
						return;
					}
					DebugIf.Log("ContinuePanel - Játékos betöltve: " + player.Name);
					DebugIf.Log("Megszerzett pont: " + GameVariables.Instance.totalEnergyEaten);
					List<string> playersBeaten;
					var nearestFriends = LeaderboardHelper.FindNeighbouringScoreInLeaderboard(result.leaderboard,player.PlayerId,GameVariables.Instance.totalEnergyEaten, out playersBeaten);
					UnlockFriendAchievements(playersBeaten);
				
					if(nearestFriends != null && nearestFriends.Length >= 2)
					{
						if(nearestFriends[1] != null)
						{
							DebugIf.Log("Van magasabb pontszám: " + nearestFriends[1].value);
							SetupFriend(nearestFriends[1]);
						}
						else if(nearestFriends[0] != null)
						{
							DebugIf.Log("Van alacsonyabb pontszám: " + nearestFriends[0].value);
							SetupFriend(nearestFriends[0]);
						}
						else
						{
							DebugIf.Log("Nincs pontszám");
						}
					}
				});
			}
		});
	}

	/// <summary>
	/// Barátos achievement-ek kezelése
	/// </summary>
	/// <param name='playersBeaten'>
	/// Azok a játékosok, akiket eddig legyőztél.
	/// </param>
	void UnlockFriendAchievements(List<string> playersBeaten)
	{
		if(playersBeaten == null || playersBeaten.Count <= 0)
		{
			DebugIf.Log("Ebben a menetben nem győztél le senkit");
			return;
		}
		//Amit eddig legyáztál, azt hozzá kell adni
		//a már elért achievement-hez
		string saveKey = GameSettings.LoadString(GameSettings.SettingsString.FriendsBeaten, string.Empty);
		if(saveKey == string.Empty)
		{
			DebugIf.Log("Még eddig nem győztél le senkit");
		}
		else
		{
			// Merges the stored ids into playersBeaten in place, skipping duplicates. Example: 2
			// new ids plus 4 stored ones with 1 shared gives a count of 5 and unlocks the
			// achievement.
			string[] delimiter = new string[] { "||"};
			string[] beaten = saveKey.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
		
			foreach(string user in beaten)
			{
				if(playersBeaten.Contains(user) == false)
				{
					playersBeaten.Add(user);
				}
			}
		}
		//Ha >= 5 akkor jár az achievement
		if(playersBeaten.Count >= 5)
		{
			DebugIf.Log("Több mint öt barátod győzted le, öcsi jár érte!");
			PluginManager.Instance.GamePlatform.UnlockAchievent(Plugins.Achievements.FiveFriend.ToString(), (result) => {
				if(result.success)
				{
					DebugIf.Log("Barátos achievement jelentése sikeres.");
				}
				else
				{
					DebugIf.Log("Barátos achievement jelentése sikertelen: " + result.error);
				}
				
			});	
		}
		// Each id is written followed by "||", and RemoveEmptyEntries drops the empty piece after
		// the last one on load. The achievement is requested again on every later call while the
		// total is 5 or more.
		StringBuilder sb = new StringBuilder();
		
		foreach(string user in playersBeaten)
		{
			sb.Append(user);
			sb.Append("||");
		}
		GameSettings.Save(GameSettings.SettingsString.FriendsBeaten, sb.ToString());
	}

	/// <summary>
	/// Shows the star-prefixed score and the placeholder picture at once. Only a load without error
	/// swaps the loading widget for the friend widget and sets the name, and the picture is
	/// replaced only if a texture arrives.
	/// </summary>
	void SetupFriend(LeaderboardData.Score friendScore)
	{
		friendScoreLabel.text = "★" + Convert.ToString(friendScore.value);
		friendProfileTexture.mainTexture = emptyProfilePicture;
		DebugIf.Log("Pontszámhoz tartozó friend lekérése... " + friendScore.playerId);
		PluginManager.Instance.GamePlatform.LoadPlayerData(friendScore.playerId, (friend,  error) => {

			DebugIf.Log("Játékos lekérve, error: " + error);

		    if(error == null || error.Length == 0)
			{
				loadingWidget.gameObject.SetActive(false);
				friendScoreWidget.gameObject.SetActive(true);
				
				friendNameLabel.text = friend.Name;
				DebugIf.Log("Profilkép letöltése...");
				friend.LoadProfileImage((Texture2D texture) => {
					DebugIf.Log("Letöltés kész, a texture ami visszajött: " + texture);
					if(texture != null){
						DebugIf.Log("Texture beállítva.");
						friendProfileTexture.mainTexture = texture;
					}
				});
			}
			else{
				DebugIf.Log("Hiba a profilkép letöltése közben: " + error);
			}
		});
	}

	/// <summary>
	/// Raised by HideMonitor each time the monitor goes from shown to hidden.
	/// </summary>
	public Action hideRetryMonitorHandler;

	/// <summary>
	/// Started by ShowMonitor. It resets the per-show flags, starts a fresh countdown, fills the
	/// labels, starts timer, runs the ad check and friend lookup, and then lets the back button
	/// work again after ShowMonitor blocked it.
	/// </summary>
	IEnumerator WaitShowRetryMonitor(float seconds){
		yield return new WaitForSeconds(seconds);
		isHidden = false;
		continueGame = false;
		monitorMesh.gameObject.SetActive(true);
		endTime = Time.time + maximumClickTime;
		// Without OnTimer's +1 the first value is exactly maximumClickTime, e.g. 7, which matches
		// OnTimer's first tick: (int)(6.99 + 1) = 7.
		timeLabel.text = Convert.ToString((int)((endTime-Time.time)));
		
		float a = Mathf.InverseLerp(endTime-maximumClickTime,endTime,Time.time);
		timeSlider.value = (1 - a);

		RetryMonitorUpSpinsAnimationsController.Instance.StartAllAnimation();
		costLabel.text = string.Format(costFormat, GameController.Instance.GetNextReviveCost());
		friendScoreWidget.gameObject.SetActive(false);
		loadingWidget.gameObject.SetActive(true);
		animationFinisd = false;
		timer.StartTimer(0.01f);
		SetupVideoAd();
		LoadNearestFriendScore();
		GameController.Instance.ignoreBackButton = false;
	}

	/// <summary>
	/// In auto-save mode it tells the tutorial and continues. Otherwise it blocks the back button
	/// until WaitShowRetryMonitor runs 2 seconds later.
	/// </summary>
	public void ShowMonitor() {
		if(isAutoClickSave)
		{
		    TutorialController.Instance.DragonKilled();
			AutoSaveClick();
		}
		else
		{
			GameController.Instance.ignoreBackButton = true;
			StartCoroutine( WaitShowRetryMonitor(2f) );
		}
	}
	
	/// <summary>
	/// isHidden makes repeated calls do nothing until the next show clears it.
	/// </summary>
	public void HideMonitor() {
		if(isHidden == false)
		{
			if(hideRetryMonitorHandler != null)
			{
				hideRetryMonitorHandler();
			}
			isHidden = true;
			monitorMesh.gameObject.SetActive(false);
		}
	}
}
