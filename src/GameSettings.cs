/*
 * Provides typed load and save helpers over PlayerPrefs, where each enum member's name is its
 * storage key. It also provides Init, which seeds the first robot and applies the saved sound
 * choices to SoundManager layers and to the NGUI volume.
 */
using UnityEngine;

/// <summary>
/// Saved settings and statistics over PlayerPrefs. Every Save writes the store to disk at once.
/// Bools are stored as int 0/1.
/// </summary>
public static class GameSettings
{
    public enum SettingsBool
    {
        IsMusicAndSoundEnabled,
        IsMusic,
        TutorialCompleted,
        CancelGamePlatformLogin
    }

    public enum SettingsInt
    {
        RobotNumber,
        NumberOfRuns,
        LocalHighScore,
        AccumulatedEnergy,
        TotalEnemiesDestroyed,
        TotalObstaclesBeaten
    }

    public enum SettingsString
    {
        FriendsBeaten
    }

    /// <summary>
    /// Called once at game start: the first robot is always owned, and the saved sound choices are
    /// applied.
    /// </summary>
    public static void Init()
    {
        // Checking HasKey keeps a saved false for robot0 from being overwritten, so only a missing
        // key is set to true.
        if (!PlayerPrefs.HasKey("robot0"))
        {
            Save("robot0", true);
        }

        // Without a SoundManager, the saved sound choices are not applied here at all.
        if (SoundManager.Instance != null)
        {
            // Layers 0 and 1 and the NGUI volume follow the master switch, while layer 2 follows
            // only the music setting. So with the master switch off and music on, layer 2 stays
            // unmuted. Both settings default to on when they have never been saved.
            bool musicAndSound = LoadBool(SettingsBool.IsMusicAndSoundEnabled, true);
            SoundManager.Instance.MuteLayer(0, !musicAndSound);
            SoundManager.Instance.MuteLayer(1, !musicAndSound);
            NGUITools.soundVolume = musicAndSound ? 1 : 0;

            bool music = LoadBool(SettingsBool.IsMusic, true);
            SoundManager.Instance.MuteLayer(2, !music);
        }
    }

    public static bool LoadBool(SettingsBool key, bool defaultValue)
    {
        return LoadBool(key.ToString(), defaultValue);
    }

    public static bool LoadBool(string key, bool defaultValue)
    {
        // Any nonzero int reads as true, so a stored 5 loads as true just as 1 does.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public static int LoadInt(SettingsInt key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key.ToString(), defaultValue);
    }

    public static string LoadString(SettingsString key, string defaultValue)
    {
        return PlayerPrefs.GetString(key.ToString(), defaultValue);
    }

    public static void Save(SettingsBool key, bool value)
    {
        Save(key.ToString(), value);
    }

    /// <summary>
    /// This string overload serves keys outside the enums, such as robot0 from Init.
    /// </summary>
    public static void Save(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static void Save(SettingsInt key, int value)
    {
        PlayerPrefs.SetInt(key.ToString(), value);
        PlayerPrefs.Save();
    }

    public static void Save(SettingsString key, string value)
    {
        PlayerPrefs.SetString(key.ToString(), value);
        PlayerPrefs.Save();
    }
}
