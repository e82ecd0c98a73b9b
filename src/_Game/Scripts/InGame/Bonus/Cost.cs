using UnityEngine;

namespace _Game.Scripts.InGame.Bonus
{
    /// <summary>
    /// Coins a wall pays out, and where they come from.
    /// </summary>
    public readonly struct Cost
    {
        public long Amount { get; }
        public Vector3 Position { get; }

        public Cost(long amount, Vector3 position)
        {
            Amount = amount;
            Position = position;
        }
    }
}
