using UnityEngine;

namespace IOGame
{
    /// <summary>
    /// One tournament level: how many rivals the player eats to win, the reward and the entry cost.
    /// </summary>
    [CreateAssetMenu(fileName = "IOLevelData", menuName = "Data/IOLevelData")]
    public class IOLevelData : ScriptableObject
    {
        [SerializeField] private int levelEnemyCount;
        [SerializeField] private int reward;
        [SerializeField] private int cost;

        public int LevelEnemyCount => levelEnemyCount;
        public int Reward => reward;
        public int Cost => cost;
    }
}
