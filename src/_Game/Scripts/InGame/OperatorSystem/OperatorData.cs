using System;

namespace _Game.Scripts.InGame.OperatorSystem
{
    /// <summary>
    /// How a passed gate is shown, and how long the player waits before the next gate counts.
    /// </summary>
    [Serializable]
    public class OperatorData
    {
        public const float OperatorReturnDelay = 0.3f;
        public const float OperatorPreventionDelay = 0.3f;

        public float OverSize = 1.5f;
    }
}
