/*
 * Linearly fades the attached Light from its starting intensity to zero over life seconds,
 * optionally destroying its GameObject at zero.
 */
using UnityEngine;

namespace EpicToonFX
{
    public class ETFXLightFade : MonoBehaviour
    {
        [Header("Set Life to kill object at end")]
        public float life = 0;
        public bool killAfterLife = false;
    
        private Light li;
        private float initIntensity;

        // Use this for initialization
        void Start()
        {
            li = GetComponent<Light>();
            initIntensity = li.intensity;
        }

        // Update is called once per frame
        void Update()
        {
            // With life at zero or below the light never fades.
            if (life > 0)
            {
                // With intensity 2 and life 0.5, a 0.1 s frame removes 0.4.
                li.intensity -= initIntensity * (Time.deltaTime / life);
                if (killAfterLife && li.intensity <= 0)
                    Destroy(gameObject);
            }
        }
    }
}
