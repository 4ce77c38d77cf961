/*
 * Boots the game through Play.Load and checks the resting state: at first nothing can be tapped,
 * and after a three-second wait the game is in the main menu with no errors. The dragon stands at
 * the menu spot, the menu buttons are tappable while the gameplay ones are not, and the services
 * the loading set up are in place.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootRestsInTheMainMenu_WithTheServicesSetUpAndTheMenuTappable()
    {
        Play.Load();
        // The loading screen covers the menu until the pools are filled.
        Assert.StartsWith("nothing to tap", Host.Execute("tap StartGameButton"));
        Play.Do("wait 3");

        Assert.Empty(Play.Errors());
        Assert.Equal(GameController.GameState.MainMenu, Play.Game.State);
        // Assert.Equal compares through Vector3.Equals, which uses the stub's tolerant ==, so the
        // positions need only agree within a squared distance of 1e-10.
        Assert.Equal(Object.FindObjectOfType<MenuDragonPosition>().transform.position, Dragon.Instance.transform.position);
        string[] tappable = Host.Tappable();
        // xUnit's Subset takes the superset first, so every listed button must be tappable, while
        // other tappable names are allowed.
        Assert.Subset(tappable.ToHashSet(), new[] { "StartGameButton", "SwapRobotButton.Up", "SwapRobotButton.Down", "OptionsButton",
            "GooglePlayButton.Leaderboards", "GooglePlayButton.Achievements", "FacebookShareButton.Menu", "MoreGamesButton" }.ToHashSet());
        Assert.DoesNotContain("TouchController", tappable);
        Assert.DoesNotContain("ContinueGameButton", tappable);

        // LoadingFullyFinished ran after the pools were filled: login, the ads loaded, the music on, the loading screen gone.
        Assert.Contains(Engine.SceneObjects, go => go.name.StartsWith("ObjectPool - LavaDrop"));
        Assert.True(PluginManager.Instance.GamePlatform.IsSignedIn());
        Assert.True(AdManager.Instance.IsRewardVideoLoaded(Plugins.AdPlacements.RewardVideo.ToString()));
        Assert.Contains(Engine.SceneObjects, go => go.GetComponent<AudioSourceObject>() != null && go.GetComponent<AudioSourceObject>().IsPlaying);
        Assert.False(LoadingScreen.Instance.gameObject.activeInHierarchy);
    }
}
