using UnityEngine;

namespace _IxneNia.Scripts.Managers
{
    /// <summary>
    /// Keys of the values the framework keeps in player prefs.
    /// </summary>
    public enum PrefKey
    {
        CurrentLevelCounter,
    }

    public static class ES3Keys
    {
        public static string GetKey(PrefKey key) => key.ToString();
    }

    /// <summary>
    /// Player prefs reached through the framework's keys.
    /// </summary>
    public static class PlayerPrefsObject
    {
        public static int GetInt(string key, int defaultValue) => PlayerPrefs.GetInt(key, defaultValue);

        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
    }

    /// <summary>
    /// Level and haptic preferences read by the UI. CurrentLevel is the level counter that the
    /// level manager checks for a first run; IsHaptick is the settings' haptic flag, inverted.
    /// </summary>
    public static class PrefsManager
    {
        public static int CurrentLevel
        {
            get => PlayerPrefsObject.GetInt(ES3Keys.GetKey(PrefKey.CurrentLevelCounter), 0);
            set => PlayerPrefsObject.SetInt(ES3Keys.GetKey(PrefKey.CurrentLevelCounter), value);
        }

        public static bool IsHaptick
        {
            get => !new _Game.Scripts.Managers.PlayerPrefsData().HapticDisabled;
            set => new _Game.Scripts.Managers.PlayerPrefsData().HapticDisabled = !value;
        }
    }

    /// <summary>
    /// Levels below levelStartNumber are counted as locked-in tutorial levels by the next button.
    /// </summary>
    public class LevelLockManager
    {
        public static LevelLockManager instance = new LevelLockManager();
        public int levelStartNumber;
    }
}
