/*
 * On press-down, blocks input and checks connectivity, then asks Upsight for the more-games
 * content, or hides the block panel and shows the no-connection popup.
 */
using UnityEngine;
using System;

public class MoreGamesButton : MonoBehaviour 
{
    private static Action<bool> du;

    private void OnPress(bool isDown)
    {
		if (isDown)
		{
			BlockPanelController.Instance.ShowBlockPanel(3f);
			
			InternetChecker.Instance.IsConnected(delegate(bool connected) {
				if(connected)
                {
					UpsightController.Instance.ShowMoreGames();
                }
                else
                {
					BlockPanelController.Instance.HideBlockPanel();
					NoConnectionInternetPanelController.Instance.ShowPopup();
                }
            });
		}
    }
}
