using UnityEngine;

namespace _Game.Scripts.InGame.PlayerScripts
{
    /// <summary>
    /// Sets the crowd's running speed as a share of its forward speed; the movement eases back to
    /// full speed from there.
    /// </summary>
    public class SpeedController : MonoBehaviour
    {
        [SerializeField] private PlayerForwardMovement forwardMovement;

        public static SpeedController Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        public void SpeedInPercent(float percent)
        {
            forwardMovement.SetCurrentSpeed(forwardMovement.ForwardSpeed * percent);
        }
    }
}
