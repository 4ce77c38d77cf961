/*
 * Exercises the main menu through scripted taps and swipes: swapping robots, buying a locked one
 * with banked energy, the options panel, and the music and sound toggles. Two tests point the
 * harness at a fresh temporary settings file and restart on it twice, so the second start reads
 * what the first saved; the finally blocks delete that file even when an assertion fails. Audio
 * state is read from every scene object that carries an AudioSourceObject, matched by clip name.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// True when at least one scene source is playing the named clip; objects without an
    /// AudioSourceObject are skipped.
    /// </summary>
    static bool Playing(string clip)
    {
        return Engine.SceneObjects.Select(go => go.GetComponent<AudioSourceObject>())
            .Any(s => s != null && s.IsPlaying && s.Clip.name == clip);
    }

    /// <summary>
    /// True when every playing source of the named clip is muted; with none playing, All over an
    /// empty set is true as well, so a false result needs the clip to be playing.
    /// </summary>
    static bool Muted(string clip)
    {
        return Engine.SceneObjects.Select(go => go.GetComponent<AudioSourceObject>())
            .Where(s => s != null && s.IsPlaying && s.Clip.name == clip).All(s => s.GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void SwapButtonsAndSwipes_SlideTheNextRobotIn_AndTheChoiceIsKeptForTheNextStart()
    {
        // A random name in the temp folder keeps this test's saved choices apart from other tests
        // and earlier runs.
        string store = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        try
        {
            Play.Restart(store);
            Dragon first = Dragon.Instance;
            float restY = first.transform.position.y;

            Play.Do("tap SwapRobotButton.Up");
            Play.Do("wait 0.3");
            Dragon second = Dragon.Instance;
            Assert.Equal(1, second.DragonType);
            // Half way through the swap both are between the resting spot and their markers, 8 away.
            Assert.InRange(System.Math.Abs(first.transform.position.y - restY), 0.1f, 7.9f);
            Assert.InRange(System.Math.Abs(second.transform.position.y - restY), 0.1f, 7.9f);
            Play.Do("wait 1");

            Assert.Equal(restY, second.transform.position.y);
            // The robot swapped out is parked high above the scene and deactivated, not destroyed,
            // so swiping back can return the same instance.
            Assert.Equal(new Vector3(0, 100, 0), first.transform.position);
            Assert.False(first.gameObject.activeSelf);
            // The chosen index is saved at once, before any run starts.
            Assert.Equal(1, GameSettings.LoadInt(GameSettings.SettingsInt.RobotNumber, 0));
            Assert.Equal("robot2_locked", MainMenuController.Instance.upArrowSprite.spriteName);
            Assert.Equal("robot0", MainMenuController.Instance.downArrowSprite.spriteName);
            // Robot 1 is still locked, so its price shows and the buy button becomes tappable.
            Assert.Equal("150", MenuController.Instance.robotCostLabel.text);
            Assert.Contains("BuyNewRobotButton", Host.Tappable());

            Play.Do("swipe down");
            Play.Do("wait 1");
            // Swiping returns the very same object, so robots are reused across swaps.
            Assert.Same(first, Dragon.Instance);
            Assert.DoesNotContain("BuyNewRobotButton", Host.Tappable());
            Play.Do("swipe up");
            Play.Do("wait 1");
            Assert.Same(second, Dragon.Instance);

            // A locked robot can't start a run: the buy button stands over the start button.
            Assert.StartsWith("nothing to tap", Host.Execute("tap StartGameButton"));
            Assert.DoesNotContain("StartGameButton", Host.Tappable());
            Assert.Empty(Play.Errors());

            // Restarting on the same store must bring back robot 1, which shows the swap reached
            // the file.
            Play.Restart(store);
            Assert.Equal(1, Dragon.Instance.DragonType);
        }
        finally
        {
            File.Delete(store);
        }
    }

    [Fact]
    public void BuyNewRobotButton_SellsTheRobotForBankedEnergy_OrWarnsAndOffersEnergy()
    {
        // Starting with 200 banked, buying robot 1 leaves 50, so its price is 150, the same figure
        // the swap test reads off the label.
        Play.Boot(() => GameSettings.Save(GameSettings.SettingsInt.AccumulatedEnergy, 200));
        Play.Do("tap SwapRobotButton.Up");
        Play.Do("wait 1");

        Play.Do("tap BuyNewRobotButton");

        Assert.Equal(50, Play.Game.GetAccumulatedEnergy());
        Assert.True(GameSettings.LoadBool("robot1", false));
        Assert.Contains("[playgames] UnlockAchievement YOUR_ACHIEVEMENT_ID_BLUE_ROBOT", Engine.Output);
        Assert.Equal("50", MenuController.Instance.energyLabel.text);
        Assert.True(Playing("buy"));
        Assert.DoesNotContain("BuyNewRobotButton", Host.Tappable());

        // Robot 2 costs more than the 50 left, so the purchase is refused: bank and unlock flag
        // stay, the price turns red and the error clip plays.
        Play.Do("tap SwapRobotButton.Up");
        Play.Do("wait 1");
        Play.Do("tap BuyNewRobotButton");
        Assert.Equal(50, Play.Game.GetAccumulatedEnergy());
        Assert.False(GameSettings.LoadBool("robot2", false));
        Assert.Equal(Color.red, MenuController.Instance.robotCostLabel.color);
        Assert.True(Playing("error"));

        // A bought robot starts each run with full energy and a shield.
        Play.Do("tap SwapRobotButton.Down");
        Play.Do("wait 1");
        Play.Do("tap StartGameButton");
        Assert.Equal(Play.Game.ConfigValues.maximumEnergy, Play.Run.currentEnergy);
        Assert.True(Dragon.Instance.ExistsShield());
    }

    [Fact]
    public void OptionsButton_OpensAndClosesTheOptions_AndTheMenusReturnClosesThem()
    {
        Play.Boot();
        Play.Do("tap OptionsButton");
        Assert.Contains("MusicAndSoundCheckBox.Music", Host.Tappable());
        Play.Do("tap OptionsButton");
        Assert.DoesNotContain("MusicAndSoundCheckBox.Music", Host.Tappable());

        // With the options left open, leaving a run through the pause menu must still close them
        // back in the menu.
        Play.Do("tap OptionsButton");
        Play.Do("tap StartGameButton");
        Play.Do("wait 3");
        Play.Do("tap PauseAndPlayButton");
        Play.Do("tap MainMenuButtonInPauseMenu");
        Assert.DoesNotContain("MusicAndSoundCheckBox.Music", Host.Tappable());
    }

    [Fact]
    public void SoundCheckBoxes_FlipAndSaveTheChoice_MuteTheirLayers_AndTheChoiceHoldsAtTheNextStart()
    {
        string store = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        try
        {
            // A run and the trip back to the menu come first so that the clips the toggles act on
            // are playing when Muted checks them.
            Play.Restart(store);
            Play.Do("tap StartGameButton");
            Play.Do("wait 2.5");
            Play.Do("tap PauseAndPlayButton");
            Play.Do("tap MainMenuButtonInPauseMenu");
            Play.Do("wait 3");
            Play.Do("tap OptionsButton");
            MusicAndSoundCheckBox music = GameObject.Find("MusicAndSoundCheckBox.Music").GetComponent<MusicAndSoundCheckBox>();

            // Music off mutes only the music clip; the ambient layer keeps sounding and the check
            // box swaps its on and off sprites.
            Play.Do("tap MusicAndSoundCheckBox.Music");
            Assert.False(GameSettings.LoadBool(GameSettings.SettingsBool.IsMusic, true));
            Assert.True(Muted("ingame_music"));
            Assert.False(Muted("ambient"));
            Assert.True(music.chechOff.enabled && !music.chechOn.enabled);

            // Sound off mutes the ambient layer too and sets the UI sound volume to 0.
            Play.Do("tap MusicAndSoundCheckBox.Sound");
            Assert.False(GameSettings.LoadBool(GameSettings.SettingsBool.IsMusicAndSoundEnabled, true));
            Assert.True(Muted("ambient"));
            Assert.Equal(0, NGUITools.soundVolume);

            // Music back on while sound stays off unmutes the music clip, so the two switches are
            // stored and applied separately.
            Play.Do("tap MusicAndSoundCheckBox.Music");
            Assert.True(GameSettings.LoadBool(GameSettings.SettingsBool.IsMusic, true));
            Assert.False(Muted("ingame_music"));
            Assert.True(music.chechOn.enabled && !music.chechOff.enabled);

            // After a restart on the same file the saved pair still holds: music on, sound off.
            Play.Restart(store);
            Assert.True(Muted("ambient"));
            Assert.False(Muted("ingame_music"));
            Assert.Equal(0, NGUITools.soundVolume);
        }
        finally
        {
            File.Delete(store);
        }
    }
}
