/*
 * Initialize publishes this object as the instance and sets the listener's master volume from the
 * saved sound setting. PlayMusic and PlaySound only record the last name and pitch asked for.
 * MuteMasterVolume silences the listener until Initialize runs again.
 */
using UnityEngine;

namespace _Game.Scripts.Managers
{
    /// <summary>
    /// The game's master volume, set from the sound setting.
    /// </summary>
    public class AudioManager
    {
        public static AudioManager Instance { get; private set; }

        public string Music { get; private set; }
        public string LastSound { get; private set; }
        public float LastPitch { get; private set; }

        public void Initialize()
        {
            Instance = this;
            // The volume is all or nothing: 0 when sound is disabled, otherwise 1.
            AudioListener.volume = new PlayerPrefsData().SoundDisabled ? 0f : 1f;
        }

        public void PlayMusic(string musicName)
        {
            Music = musicName;
        }

        public void PlaySound(string soundName, float pitch = 1f)
        {
            LastSound = soundName;
            LastPitch = pitch;
        }

        public void MuteMasterVolume()
        {
            AudioListener.volume = 0f;
        }

        public void PlayMoneySpendSfx() => PlaySound("MoneySpend");
    }
}
