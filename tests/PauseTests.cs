/*
 * Covers pausing a run by the button, by losing focus and by the back key, and what the back key
 * does on the end screen and in the main menu. A pause is judged by the game state, a frozen
 * Time.time, which controls are tappable and whether effect audio is muted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PauseTests
{
    /// <summary>
    /// True when every source below layer 2 is muted; with no such source it is true too.
    /// </summary>
    static bool EffectsMuted()
    {
        return Engine.SceneObjects.Select(go => go.GetComponent<AudioSourceObject>())
            .Where(s => s != null && s.layer < 2).All(s => s.GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void PauseButton_StopsTheGame_AndThePauseMonitorResumesOrGoesToTheMenu()
    {
        Play.Start();
        Play.Do("wait 3");
        Dragon.Instance.ActivateShield();

        Play.Do("tap PauseAndPlayButton");
        float time = Time.time;
        Play.Do("wait 1");

        Assert.Equal(GameController.GameState.Paused, Play.Game.State);
        // Time.time not moving during a one second wait shows the clock itself stopped, not just
        // the state flag.
        Assert.Equal(time, Time.time);
        Assert.True(EffectsMuted());
        Assert.Subset(Host.Tappable().ToHashSet(), new[] { "ContinueInPauseMenu", "MainMenuButtonInPauseMenu" }.ToHashSet());

        Play.Do("tap ContinueInPauseMenu");
        Play.Do("wait 1");

        Assert.Equal(GameController.GameState.Playing, Play.Game.State);
        Assert.True(Time.time > time);
        Assert.False(EffectsMuted());
        // Resuming brings time and sound back and removes the pause monitor's buttons.
        Assert.DoesNotContain("ContinueInPauseMenu", Host.Tappable());

        Play.Do("tap PauseAndPlayButton");
        Play.Do("tap MainMenuButtonInPauseMenu");
        Play.Do("wait 1");
        // Leaving for the menu from pause must also unmute the effects.
        Assert.Equal(GameController.GameState.MainMenu, Play.Game.State);
        Assert.False(EffectsMuted());
        Assert.Empty(Play.Errors());

        // A run that ends before the button's first two seconds keeps it hidden on the end screen.
        Play.Do("tap StartGameButton");
        Play.Die();
        Play.Do("wait 3");
        Assert.DoesNotContain("PauseAndPlayButton", Host.Tappable());
    }

    [Fact]
    public void GoingToTheBackground_PausesARun()
    {
        Play.Start();
        // Losing and regaining focus leaves the run paused rather than resuming it.
        Play.Do("focus off");
        Play.Do("focus on");
        Assert.Equal(GameController.GameState.Paused, Play.Game.State);
        // Paused within the first two seconds, the back key still resumes.
        Play.Do("key escape");
        Assert.Equal(GameController.GameState.Playing, Play.Game.State);
    }

    [Fact]
    public void BackKey_PausesAndResumes_LeavesTheEndForTheMenu_AndAsksBeforeQuitting()
    {
        Play.Start();
        Play.Do("wait 2.5");
        // After 2.5 seconds the back key toggles the pause on and off.
        Play.Do("key escape");
        Assert.Equal(GameController.GameState.Paused, Play.Game.State);
        Play.Do("key escape");
        Assert.Equal(GameController.GameState.Playing, Play.Game.State);

        Play.Die();
        // Just after death the back key leaves the game on the end screen; two seconds later it
        // leads to the main menu.
        Play.Do("key escape");
        Play.Do("wait 0.5");
        Assert.Equal(GameController.GameState.End, Play.Game.State);
        Play.Do("wait 2");
        Play.Do("key escape");
        Play.Do("wait 0.3");
        Assert.Equal(GameController.GameState.MainMenu, Play.Game.State);

        Play.Do("wait 2");
        // In the menu the back key asks before quitting; No keeps the app running and Yes requests
        // the quit.
        Play.Do("key escape");
        Assert.Contains(Engine.Output, line => line.Contains("showAlert") && line.Contains("Exit Game"));
        Play.Do("alert No");
        Assert.False(Engine.QuitRequested);
        Play.Do("key escape");
        Play.Do("alert Yes");
        Assert.True(Engine.QuitRequested);
    }
}
