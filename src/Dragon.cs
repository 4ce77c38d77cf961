/*
 * Controls the player robot. It turns a killer contact into either a shield break or a death
 * animation, owns the shield instance and its looping sound, and switches menu and play animations
 * as GameController's state changes. A static instance, found lazily or set in Awake, lets other
 * code reach it. Killability is one flag: death and ghost mode clear it, and it is restored by the
 * timer after a return to Playing, by the ghost-mode coroutine, or on entering the main menu.
 */
using UnityEngine;
using System.Collections;

public class Dragon : MonoBehaviour
{
    public Shield shieldPrefab;
    public Collider dragonCollider;

    public event System.Action DragonKilledHandler;

    public string[] randomRobiAnimationWihtPlayingTriggerNames;
    public int randomRobiAnimationWihtPlayingMaxCount = 5;

    public string[] randomRobiAnimationWihtMenuTriggerNames;
    public int randomRobiAnimationWihtMenuMaxCount = 2;

    public AudioPlayerController audioPlayerController;
    public GameObject powerUp2Trail;

    /// <summary>
    /// Started for 1.5 s when play resumes while the robot is not killable; its end callback sets
    /// canBeKilled again.
    /// </summary>
    private NormalGameTimer timer;

    public int DragonType { get { return dragonType; } set { dragonType = value; } }
    public int ShieldNumber { get { return shieldNumber; } set { shieldNumber = value; } }

    public bool canBeKilled = true;
    private float ghostModeEndTime;

    public DragonMover drangonMoverInstance;
    public DragonAnimationEventReceiver dragonAnimationEventReceiver;
    public Animator animator;

    private bool isActiveWalkerRobotShield=false;
    private bool walkerRobotActive = false;
    private Shield shieldInstance;
    private int dragonType;
    private int shieldNumber;

    private static Dragon instance;
    public static Dragon Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Dragon>();
            }
            return instance;
        }
        set 
        {
            instance = value;
        }
    }
    public Shield ShieldInstance { get { return shieldInstance; } set { shieldInstance = value; } }
    public bool IsWalkerRobotActive { get { return walkerRobotActive; } set { walkerRobotActive = value; } }

    public void Awake()
    {
        // Keeps an instance that was already found through Instance; otherwise this object becomes
        // the instance.
        if (instance == null)
        {
            instance = this;
        }
        if (instance == null)
        {
            instance = this;
        }

        timer = new NormalGameTimer();
        timer.TimerHandler += OnTimerDragonGhostMode;
    }

    public IEnumerator Start()
    {
        GameController.Instance.gameStateChangedHandler += OnGameStateChanged;
        GameVariables.Instance.freshStart = true;

        yield return new WaitForSeconds(0.5f);

        // Falls back to a child Animator when none is assigned or the assigned one is disabled.
        if (animator == null || !animator.enabled)
        {
            animator = GetComponentInChildren<Animator>();
            animator.enabled = true;
        }

        animator.Play("robi_menu");
    }

    private void OnTimerDragonGhostMode(float t, bool isEnd)
    {
        if (isEnd)
        {
            canBeKilled = true;
            timer.StopTimer();
        }
    }

    protected virtual void OnGameStateChanged(GameController.GameState oldState, GameController.GameState newState)
    {
        if (oldState == GameController.GameState.End && newState == GameController.GameState.MainMenu)
        {
            animator.Play("robi_menu_restart");
            canBeKilled = true;
        }

        // Every entry into MainMenu removes the shield, and DeactivateShield notifies
        // GameController even when no shield exists.
        if (newState == GameController.GameState.MainMenu)
        {
            DeactivateShield();
            animator.Play("robi_menu");
            canBeKilled = true;
        }

        if (newState == GameController.GameState.Playing)//ha vissza kattingolt akkor ne lehjen dragon killedje
        {
            if (!canBeKilled)
            {
                timer.StartTimer(1.5f);
            }
        }

        // This applies only when leaving MainMenu for Playing, with a positive dragonType that
        // matches the static instance's type and with this object active. Energy is then refilled
        // to the configured maximum, listeners are told, and a shield is granted.
        if (dragonType > 0 && instance.DragonType == dragonType && newState == GameController.GameState.Playing && gameObject.activeSelf && oldState == GameController.GameState.MainMenu)
        {
            GameVariables.Instance.currentEnergy = ConfigValues.Instance.maximumEnergy;
            GameController.Instance.energyChangedHandler.Invoke();

            ActivateShield();
        }
    }

    public void ActivateShield()
    {
        // Does nothing if a shield already exists, so repeated calls never stack shields or
        // looping sounds.
        if (ShieldInstance == null)
        {
            ShieldInstance = ObjectManager.Instance.Create(shieldPrefab, transform.position, transform.rotation) as Shield;
            ShieldInstance.transform.parent = transform;

            audioPlayerController.PlayLoopingSounds("shield");
            if (dragonType > 1)
            {
                shieldNumber = 1;
            }
        }
    }

    public void DeactivateShield()
    {
        if (ShieldInstance != null)
        {
            ShieldInstance.BreakShield();
            ShieldInstance = null;
            audioPlayerController.StopLoopingSounds("shield");
            audioPlayerController.PlaySounds("break");
        }

        // These two GameController calls run whether or not a shield was broken.
        GameController.Instance.DeactivateShield();
        GameController.Instance.ShieldUsedUp();
    }

    public bool ExistsShield()
    {
        return ShieldInstance != null;
    }

    public void KillerTouched(Killer killer)
    {

        // While the robot is not killable, the touching killer is disabled and nothing else
        // happens.
        if (!canBeKilled)
        {
            killer.enabled = false;
            return;
        }

        // A shield absorbs the hit: it breaks, the camera shakes and canBeKilled stays unchanged,
        // so the robot survives.
        if (ShieldInstance != null)
        {
            DeactivateShield();

            GameCamera.Instance.Shake(0.4f, 0.3f, 1f);

        }
        else
        {
            // Cleared before the handler fires, so any further killer that touches during the
            // death animation is just disabled.
            canBeKilled = false;
            switch (killer.damageType)
            {
                case Killer.DamageType.Electric:
                    animator.SetTrigger("electric");
                    break;

                case Killer.DamageType.Physical:
                    animator.SetTrigger("physical");
                    break;

                case Killer.DamageType.EmenyRobot:
                    animator.SetTrigger("enemy_robot_killer");
                    break;

                default:
                    animator.SetTrigger("physical");
                    break;

            }
            // Invoked directly, so a subscriber must be registered before any unshielded hit.
            DragonKilledHandler();
        }

    }

    public void FloorTouchedWhenFalling()
    {
        animator.SetTrigger("floor_touched");
    }

    //----------- ROBOT -----------------------------------------------------------------

    public void ActiveRobot()
    {
        if (!animator.enabled)
        {
            animator.enabled = true;
        }

        // Attached under the spawner before being activated and unhidden; DeactiveRobot reverses
        // this.
        gameObject.transform.parent = DragonSpawner.Instance.gameObject.transform;

        gameObject.SetActive(true);
	    animator.SetBool("robi_hide_bool", false);


        gameObject.SetActive(true);
        dragonAnimationEventReceiver.enabled = true;
        
    }

    public void DeactiveRobot()
    {
        if (!animator.enabled)
        {
            animator.enabled = true;
        }

        // The robot is detached and parked at (0, 100, 0), with its animation event receiver
        // disabled and the hide flag set.
        gameObject.transform.parent = null;
        gameObject.transform.position = new Vector3(0, 100, 0);

        dragonAnimationEventReceiver.enabled = false;
        animator.enabled = true;
        animator.Play("robi_menu");
        animator.SetBool("robi_hide_bool", true);
    }

    //----------- ROBOT -----------------------------------------------------------------


    public void StartGameAnimation()
    {
        animator.SetTrigger("game_restarted");
        
    }

    public void RandomChangeAnimationWithPlaying()
    {
        // The index range comes from the max count, not from the array length. With a count of 5
        // and 3 names, indices 3 and 4 set no trigger, so about two calls in five do nothing.
        int randIndex = UnityEngine.Random.Range(0, randomRobiAnimationWihtPlayingMaxCount);

        if (randomRobiAnimationWihtPlayingTriggerNames.Length > randIndex)
        {
            animator.SetTrigger(randomRobiAnimationWihtPlayingTriggerNames[randIndex]);
        }
    }

    /// <summary>
    /// Overlapping calls keep the latest end, so only the last-ending call restores killability.
    /// </summary>
    public void ActivateGhostMode(float time)
    {
        DebugIf.Log("Ghost Mode Activated!");
        canBeKilled = false;
        // For example, a 5 s call at time 0 sets the end to 5. A 2 s call at time 1 keeps the end
        // at 5, so its coroutine wakes at 3 and does nothing, and the first coroutine restores
        // killability at 5.
        ghostModeEndTime = Mathf.Max(ghostModeEndTime, Time.time + time);
        StartCoroutine(DeactivateGhostModeAfter(time));
    }

    private IEnumerator DeactivateGhostModeAfter(float time)
    {
        yield return new WaitForSeconds(time);
        if (Time.time >= ghostModeEndTime)
        {
            canBeKilled = true;
            DebugIf.Log("Ghost Mode Deactivated.");
        }
    }

    public void RandomChangeAnimationWithMenu()
    {
        // Same selection as the playing variant, but using the menu names and count.
        int randIndex = UnityEngine.Random.Range(0, randomRobiAnimationWihtMenuMaxCount);

        if (randomRobiAnimationWihtMenuTriggerNames.Length > randIndex)
        {
            animator.SetTrigger(randomRobiAnimationWihtMenuTriggerNames[randIndex]);
        }
    }

    public void DownAnimationFinished()
    {
        // A pending continue is consumed once and plays the continue animation; otherwise the game
        // returns to the main menu.
        if (ContinueGamePanelController.Instance.ContinueGame)
        {
            ContinueGamePanelController.Instance.ContinueGame = false;
            animator.Play("robi_continue");
        }
        else
        {
            GameController.Instance.ReturnToMainMenu();
        }
    }
}
