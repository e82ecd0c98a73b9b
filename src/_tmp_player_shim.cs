// Temporary: stands for the runner's Player (issue "Runner play") until it lands; delete this file then.
namespace _Game.Scripts.InGame.PlayerScripts
{
    public class Player : UnityEngine.MonoBehaviour
    {
        public static Player Instance { get; private set; }
        public PlayerForwardMovement PlayerMovement;
        private void Awake() => Instance = this;
        public void Revive() { }
        public void UpgradeValueLevel(int targetValue) { }
        public void UpgradeIncome(int targetValue) { }
    }

    public class PlayerForwardMovement { public float ExtraPlayerSpeed; }
}
