using UnityEngine;

namespace _Game.Scripts.Managers
{
    /// <summary>
    /// The game's master volume, set from the sound setting.
    /// </summary>
    public class AudioManager
    {
        public static AudioManager Instance { get; private set; }

        public void Initialize()
        {
            Instance = this;
            AudioListener.volume = new PlayerPrefsData().SoundDisabled ? 0f : 1f;
        }

        public void MuteMasterVolume()
        {
            AudioListener.volume = 0f;
        }

        /// <summary>
        /// The spend sound after a purchase; no clip is played in this build.
        /// </summary>
        public void PlayMoneySpendSfx()
        {
        }
    }
}
