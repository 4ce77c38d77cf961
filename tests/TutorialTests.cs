/*
 * Plays the tutorial through a save store in a random temp file and checks speeds, messages,
 * logged output and saved completion. The first restart on a new store starts the tutorial; a
 * second restart on the same store must not, because the completion flag was saved there. The
 * debug button test checks that its taps change the next start.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static bool HandShown() { return TutorialPanelController.Instance.hand.gameObject.activeInHierarchy; }
    static string Message() { return TutorialPanelController.Instance.tutorialLabel.text; }

    [Fact]
    public void TheFirstStartIsTheTutorial_AndLaterStartsAreNot()
    {
        string store = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        try
        {
            // A fresh store has no saved completion, so this start is the tutorial.
            Play.Restart(store);
            Play.Do("tap StartGameButton");
            float tutorialSpeed = Play.Game.TutorialController.tutorialSpeed;
            // The tutorial run is held at the tutorial speed through speedOverride.
            Assert.Equal(tutorialSpeed, Play.Run.speedOverride);
            Assert.False(GamePanelController.Instance.EnergyBarWidget.gameObject.activeSelf);

            // A dangerous obstacle slows the run until a tap opens it.
            Play.Until(HandShown);
            Assert.True(Play.Run.CurrentSpeed < tutorialSpeed);
            Assert.Equal("tap anywhere to open the way", Message());
            Play.Do("tap");
            Play.Do("wait 0.1");
            Assert.False(HandShown());
            Assert.Equal(tutorialSpeed, Play.Run.CurrentSpeed);

            // Without a tap the robot dies, and is revived for free.
            Play.Until(HandShown);
            // Waiting without a tap lets the obstacle kill the robot.
            Play.Until(() => Play.Game.State == GameController.GameState.End);
            Assert.Equal("try again!", Message());
            Assert.Contains("[flurry] Log DiedInTutorial", Engine.Output);
            Play.Until(() => Play.Game.State == GameController.GameState.Playing, 10);
            // The revive that follows must not count as a used revive.
            Assert.Equal(0, Play.Run.numberOfRevivesUsed);

            // The section comes again; then the shield section fills a shield with 5 cells.
            Play.Until(HandShown);
            Play.Do("tap");
            // The shield section raises maximum energy to 5 and shows the energy bar.
            Play.Until(() => Play.Game.ConfigValues.maximumEnergy == 5);
            Assert.True(GamePanelController.Instance.EnergyBarWidget.gameObject.activeSelf);
            Play.Until(() => Dragon.Instance.ExistsShield());
            Play.Until(() => GameSettings.LoadBool(GameSettings.SettingsBool.TutorialCompleted, false));
            Assert.Contains("[playgames] UnlockAchievement YOUR_ACHIEVEMENT_ID_TUTORIAL_COMPLETED", Engine.Output);
            // Once completion is saved, the speed override is cleared.
            Assert.Equal(0, Play.Run.speedOverride);
            Assert.Empty(Play.Errors());

            // Restarting on the same store reads the saved completion, so this start is a normal
            // run.
            Play.Restart(store);
            Play.Do("tap StartGameButton");
            Assert.Equal(0, Play.Run.speedOverride);
        }
        finally
        {
            // The store is deleted even if an assert fails, so no temp file is left behind.
            File.Delete(store);
        }
    }

    [Fact]
    public void TutorialDebugButton_ForcesTheTutorialOnOrOff_ForTheNextStart()
    {
        Play.Boot();
        Play.Do("tap TutorialDebugButton");
        // One tap shows "Tutorial OFF", yet the next start still uses the tutorial speed.
        Assert.Equal("Tutorial OFF", Object.FindObjectOfType<TutorialDebugButton>().text.text);
        Play.Do("tap StartGameButton");
        Assert.Equal(Play.Game.TutorialController.tutorialSpeed, Play.Run.speedOverride);

        Play.Restart(null);
        Play.Do("tap TutorialDebugButton");
        // After a restart, two taps show "Tutorial ON" and the next start has no override.
        Play.Do("tap TutorialDebugButton");
        Assert.Equal("Tutorial ON", Object.FindObjectOfType<TutorialDebugButton>().text.text);
        Play.Do("tap StartGameButton");
        Assert.Equal(0, Play.Run.speedOverride);
    }
}
