/*
 * On press-down, blocks input, checks connectivity, then starts a Facebook share or shows the
 * no-connection popup.
 */
using UnityEngine;

public class FacebookShareButton : MonoBehaviour {

	public bool isMainMenuShare;

    private void OnPress(bool isDown)
    {
		if (isDown)
		{
			BlockPanelController.Instance.ShowBlockPanel(3f);
			
			InternetChecker.Instance.IsConnected(delegate(bool connected) {
				if(connected)
                {
					// Set before sharing, because SocialHandler picks the share text from this
					// flag.
					SocialHandler.Instance.IsMainMenuShare = isMainMenuShare;
					SocialHandler.Instance.FacebookShare(string.Empty);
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
