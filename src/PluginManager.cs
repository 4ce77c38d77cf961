/*
 * Holds the game-platform, analytics and microtransaction services for the rest of the game.
 * Plugins assigns them first and then calls Initialize, which starts each service that is set and
 * skips nulls. Awake also spawns the Chartboost prefab if one is assigned.
 */
using UnityEngine;

/// <summary>
/// Handles all plugin management for base game.
/// </summary>
public class PluginManager : MonoBehaviour
{
	public GameObject chartboostObject;

    public void Awake()
    {
        if (chartboostObject != null)
        {
            // Instantiate creates a new scene copy; the assigned prefab itself is not used
            // directly.
            Instantiate(chartboostObject);
        }         
    }

    private GamePlatform gamePlatform;
    private Analytics analytics;
    private Microtransactions microtransactions;

    private static PluginManager instance = null;
    public static PluginManager Instance
    {
        get
        {
            // The only place the instance is set; returns null if no PluginManager is in the
            // scene.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(PluginManager)) as PluginManager;
            }

            return instance;
        }
    }
    
    public GamePlatform GamePlatform
    {
        get
        {
            return gamePlatform;
        }
        set
        {
            gamePlatform = value;
        }
    }
    
    public Analytics Analytics
    {
        get
        {
            return analytics;
        }
        set
        {
            analytics = value;
        }
    }
    
    public Microtransactions Microtransactions
    {
        get
        {
            return microtransactions;
        }
        set
        {
            microtransactions = value;
        }
    }
    
	public void Initialize ()
	{ 
        // Order is platform, analytics, then microtransactions, and each one is optional.
        if (gamePlatform != null)
        {
			gamePlatform.Initialize ();
		}

        if(analytics != null)
        {
            analytics.Initialize();
        }
        
        if(microtransactions != null)
        {
            microtransactions.Initialize();
        }	
	}
}
