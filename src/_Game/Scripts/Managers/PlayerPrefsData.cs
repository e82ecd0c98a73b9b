/*
 * Exposes the music, sound and haptic switches as boolean "disabled" flags stored in PlayerPrefs
 * integers. Storage is inverted: 0 means disabled and 1 means enabled. Reading a flag first writes
 * its default when the key is absent, so every read leaves the key present.
 */
using UnityEngine;

namespace _Game.Scripts.Managers
{
    public class PlayerPrefsData
    {
        public const string MusicKey = "MarkerPlayerMusic";
        public const string SoundKey = "MarkerPlayerSound";
        public const string HapticKey = "MarkerPlayerHaptic";
        /// <summary>
        /// All three defaults are false, so a fresh key is written as 1 and reads back as enabled.
        /// </summary>
        private const bool DefaultDisableMusic = false;
        private const bool DefaultDisableSound = false;
        private const bool DefaultDisableHaptic = false;

        public bool MusicDisabled
        {
            get
            {
                CheckAndCreateKey(MusicKey, DefaultDisableMusic ? 0 : 1);
                return GetSavedValue(MusicKey);
            }
            set { Save(MusicKey, value); }
        }

        public bool SoundDisabled
        {
            get
            {
                CheckAndCreateKey(SoundKey, DefaultDisableSound ? 0 : 1);
                return GetSavedValue(SoundKey);
            }
            set { Save(SoundKey, value); }
        }

        public bool HapticDisabled
        {
            get
            {
                CheckAndCreateKey(HapticKey, DefaultDisableHaptic ? 0 : 1);
                return GetSavedValue(HapticKey);
            }
            set { Save(HapticKey, value); }
        }

        private void CheckAndCreateKey(string key, int defaultValue)
        {
            if (PlayerPrefs.HasKey(key) == false)
                PlayerPrefs.SetInt(key, defaultValue);
        }

        private bool GetSavedValue(string key)
        {
            // Only a stored 0 reads as disabled. Any other value, such as 1 or 2, reads as
            // enabled.
            return PlayerPrefs.GetInt(key) == 0;
        }

        private void Save(string key, bool value)
        {
            // Disabling writes 0 and enabling writes 1, matching the inverted read in
            // GetSavedValue.
            PlayerPrefs.SetInt(key, value ? 0 : 1);
        }
    }
}
