/*
 * Sets the AudioSource pitch once to a random value within randomPercent of 1, so 10 gives 0.9 to
 * 1.1.
 */
using UnityEngine;

namespace EpicToonFX
{
    public class ETFXPitchRandomizer : MonoBehaviour
    {
        public float randomPercent = 10;
        // Use this for initialization
        void Start()
        {
            gameObject.GetComponent<AudioSource>().pitch = Random.Range(
                1 - (randomPercent / 100), 1 + (randomPercent / 100));
        }

    }
}
