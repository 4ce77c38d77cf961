/*
 * Opens the game platform's achievements or leaderboards screen, chosen by type, when pressed.
 * Each press shows the block panel for three seconds and checks connectivity. Offline, it shows
 * the no-connection popup instead; online, it signs the player in first if needed. After a
 * successful check, further presses are ignored for half a second.
 */
using UnityEngine;
using System.Collections;


public class GooglePlayButton : MonoBehaviour 
{
    bool isOkDown = true;
	public Type type;

    public void OnPress(bool isDown)
    {
        if (isDown && isOkDown)
        {
            BlockPanelController.Instance.ShowBlockPanel(3f);

            InternetChecker.Instance.IsConnected((connected) =>
            {
                if (connected)
                {
                    ButtonPressed();
                    StartCoroutine(WaitForPressed());
                }
                else
                {
                    BlockPanelController.Instance.HideBlockPanel();
                    NoConnectionInternetPanelController.Instance.ShowPopup();
                }
            });
        }
    }

    void ButtonPressed()
    {
        if (PluginManager.Instance.GamePlatform.IsSignedIn())
        {
            ShowGamePlatformUi();
        }
        else
        {
            // When sign-in fails, only an error is logged and no screen opens.
            PluginManager.Instance.GamePlatform.Login((result) =>
            {
                if (result.success)
                {
                    DebugIf.Log("Bejelentezés sikerres, újrapróbálás...");
                    ShowGamePlatformUi();
                }
                else
                {
                    DebugIf.LogError("Bejelentkezés sikertelen: " + result.error);
                }
            });
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so the half-second block stretches or stops with
    /// Time.timeScale.
    /// </summary>
    IEnumerator WaitForPressed()
    {
        isOkDown = false;
        yield return new WaitForSeconds(0.5f);
        isOkDown = true;
    }

    void ShowGamePlatformUi()
    {
		if(type == Type.Achievements)
		{
            PluginManager.Instance.GamePlatform.ShowAllAchievements();
		}
	    else if(type == Type.Leaderboards)
		{
            PluginManager.Instance.GamePlatform.ShowAllLeaderboards(LeaderboardData.TimeScope.AllTime);
		}
    }

    public enum Type
    {
        Leaderboards,
        Achievements
    }
}
