/*
 * Shares the game on Facebook through the Prime31 Android plugin, or through the native Android
 * share sheet when shareWithNativeShareIntent is set. FacebookShare is the entry point: it builds
 * the share text from IsMainMenuShare and the run's energy count, shows the block panel, raises
 * FacebookActiveDialog and opens the feed dialog. Every Facebook dialog or session event
 * subscribed in Start ends in OnDialogExit, which lowers the dialog flag and hides the block
 * panel. Start also logs out, so each session begins signed out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SocialHandler : MonoBehaviour
{
    #region vars
    /// <summary>
    /// When true, shares go through the native share intent, without Facebook init or the block
    /// panel.
    /// </summary>
    public bool shareWithNativeShareIntent;

	private bool isMainMenuShare;
	public bool IsMainMenuShare
	{
		get{return isMainMenuShare; }
		set{isMainMenuShare = value; }
	}

    private static SocialHandler instance;
    public static SocialHandler Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (SocialHandler)FindObjectOfType(typeof(SocialHandler));
            }

            return instance;
        }
    }

    private ShareData shareData = new ShareData();

    class ShareData 
    {
        public string link;
		public string name;
		public string picture;
		public string caption;
		public string description;
        public string appid = "YOUR_FACEBOOK_APP_ID";
	}
	
	/// <summary>
	/// Set by CallFBInit so the plugin is initialized at most once, either in Start or on the first
	/// share.
	/// </summary>
	private bool isInit; 
	#endregion

    #region delegates
    /// <summary>
    /// Listeners get true when a Facebook dialog opens and false when it closes.
    /// </summary>
    private Action<bool> facebookActiveDialog;
    public Action<bool> FacebookActiveDialog
    {
        get { return facebookActiveDialog; }
        set { facebookActiveDialog = value; }
    }
    #endregion
    #region methods

    #region FB init
    void CallFBInit()
    {
		FacebookAndroid.init(true);
		FacebookAndroid.setSessionLoginBehavior(FacebookSessionLoginBehavior.SSOOnly);
		isInit = true;
    }

    public bool IsLoggedIn()
    {
        string accessToken = FacebookAndroid.getAccessToken();

        // An empty token forces a logout and reports false; otherwise the plugin's session
        // validity decides.
        if (accessToken == string.Empty)
        {
            FacebookAndroid.logout();
            return false;
        }

        return FacebookAndroid.isSessionValid();
    }

    void CallFBLogin()
    {
        ChangeFacebookActiveDialog(true);
    }
    #endregion

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

	void Start ()
	{
		if(!isInit)
		{ 
			CallFBInit(); 
		}

		// Begins every run of the game logged out of Facebook.
		FacebookAndroid.logout();

		// All six events, whatever their arguments, reach the same cleanup through the overloads
		// below.
		FacebookManager.sessionOpenedEvent += OnDialogExit;
        FacebookManager.loginFailedEvent += OnDialogExit;
        FacebookManager.dialogCompletedWithUrlEvent += OnDialogExit;
        FacebookManager.dialogFailedEvent += OnDialogExit;
        FacebookManager.shareDialogFailedEvent += OnDialogExit;
        FacebookManager.shareDialogSucceededEvent += OnDialogExit;
	}

    private void OnDialogExit(Dictionary<string, object> obj)
    {
        OnDialogExit();
    }

    private void OnDialogExit(Prime31.P31Error obj)
    {
        OnDialogExit();
    }

    private void OnDialogExit(string obj)
    {
        OnDialogExit();
    }

    /// <summary>
    /// Undoes what Share did: lowers the dialog flag and hides the block panel.
    /// </summary>
    private void OnDialogExit()
    {
        ChangeFacebookActiveDialog(false);
		
		BlockPanelController.Instance.HideBlockPanel();
    }

    void ShareInit()
    {
		// Only the picture and description differ between the two cases; the run share includes
		// totalEnergyEaten as it stands when sharing.
		shareData.name = "ROB-O-TAP";

		if (isMainMenuShare)
		{
			shareData.link = "https://www.facebook.com/games/robotap/?fbs=-1&preview=1";
			shareData.picture = "http://downloads.example/ROBOTAP/robotap.jpg";
			shareData.caption = "ROB-O-TAP Game"; 
			shareData.description = "Play ROB-O-TAP and beat your friends's best score.";
		}
		else
		{
			shareData.link = "https://www.facebook.com/games/robotap/?fbs=-1&preview=1"; 
			shareData.picture = "http://downloads.example/ROBOTAP/appicon.jpg";
			shareData.caption = "ROB-O-TAP Game";
			shareData.description = "Look, how long I survived in ROB-O-TAP! " + GameVariables.Instance.totalEnergyEaten + " energy.\nDo you think you can get further?";
		}
    }

    void Share(string message = "")
	{
		BlockPanelController.Instance.ShowBlockPanel();
        ShareInit();
        ChangeFacebookActiveDialog (true);
        
        // An empty message uses the prepared description; any other text replaces it.
        Dictionary<string, string> p = new Dictionary<string, string>() 
        { 
            {"app_id", shareData.appid},
		    { "link", shareData.link },
		    { "name", shareData.name },
		    { "picture", shareData.picture },
		    { "caption", shareData.caption },
            { "description", (message == string.Empty) ? shareData.description : message }
        };

        // Opens the feed dialog; its completion or failure arrives through the events subscribed
        // in Start.
        FacebookAndroid.showDialog("stream.publish", p);
	}

    void EtceteraShare(string message = "")
    { 
        ShareInit();
        // This path neither raises FacebookActiveDialog nor shows the block panel, and no
        // completion event is handled.
        EtceteraAndroid.shareWithNativeShareIntent
        (
			(message == string.Empty) ? shareData.description : message, 
            shareData.caption,
            shareData.link, 
			shareData.picture
        );
    }

    public  void FacebookShare(string message = "")
    {
        if(shareWithNativeShareIntent)
		{ 
			EtceteraShare(message); 
		}
		else
		{
			if(!isInit)
			{ 
				CallFBInit(); 
			}
			
			// WaitShareWindow holds failedStart true for 1.5 seconds and then clears it.
			GameController.Instance.failedStart = true;
			StartCoroutine(WaitShareWindow());
			Share(message);
		}
    }

	IEnumerator WaitShareWindow()
	{
		yield return new WaitForSeconds(1.5f);
		GameController.Instance.failedStart = false;
	}

    public void ChangeFacebookActiveDialog(bool enabled)
    {
        // Does nothing when no listener is attached.
        if (FacebookActiveDialog != null)
        {
            FacebookActiveDialog(enabled);
        }
    }
    #endregion
}
