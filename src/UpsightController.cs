/*
 * Wraps the Upsight plugin for the more-games placement. Start initializes it with the Android
 * credentials and preloads the placement, and ShowMoreGames requests it. The display and dismiss
 * events show and hide the block panel, so input is blocked while the content is up. OnDestroy
 * removes the handlers so a destroyed object is not called.
 */
using UnityEngine;

public class UpsightController : MonoBehaviour 
{
    public string androidAppToken = "YOUR_ANDROID_APP_TOKEN";
    public string androidAppSecret = "YOUR_ANDROID_APP_SECRET";

    public string iosAppToken = "YOUR_IOS_APP_TOKEN";
    public string iosAppSecret = "YOUR_IOS_APP_SECRET";

    public const string moreGames = "more_games_only";

	private static UpsightController instance;
	public static UpsightController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (UpsightController)FindObjectOfType(typeof(UpsightController));
			}
			
			return instance;
		}
		set{instance = value; }
	}

	private void Awake()
	{  
		// The first instance wins; one already found by the getter is kept.
		if (instance == null)
		{
			instance = this;
		}
	}

    void Start()
    {
        // Only the Android token and secret are used here.
        Upsight.init(androidAppToken, androidAppSecret, null);
        Upsight.preloadContentRequest(moreGames, null);

        UpsightManager.contentDidDisplayEvent += OnContentDisplayed;
        UpsightManager.contentDismissedEvent += OnContentDismissed;
    }

    void OnDestroy()
    {
        UpsightManager.contentDidDisplayEvent -= OnContentDisplayed;
        UpsightManager.contentDismissedEvent -= OnContentDismissed;
    }

    private void OnContentDisplayed(string obj)
    {
		BlockPanelController.Instance.ShowBlockPanel();
    }

    private void OnContentDismissed(string arg1, string arg2)
    {
		BlockPanelController.Instance.HideBlockPanel();
    }

    public void ShowMoreGames()
    {
        Upsight.sendContentRequest(moreGames, true, false, null);
    }
}
