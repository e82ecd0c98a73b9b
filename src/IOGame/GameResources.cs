/*
 * Lazily loads a single GameResources asset from Resources and exposes its default enemy animator
 * controller.
 */
using UnityEngine;

namespace IOGame
{
    /// <summary>
    /// Shared IO assets, loaded from Resources/GameResources.
    /// </summary>
    [CreateAssetMenu(fileName = "GameResources", menuName = "Data/GameResources")]
    public class GameResources : ScriptableObject
    {
        [SerializeField] private RuntimeAnimatorController defaultEnemyAnimatorController;

        private static GameResources _instance;

        /// <summary>
        /// Loads on first access and caches the result. The ternary uses Unity's object check, so a
        /// destroyed or missing asset triggers another load on the next access.
        /// </summary>
        public static GameResources Instance => _instance ? _instance : _instance = Resources.Load<GameResources>(nameof(GameResources));
        public RuntimeAnimatorController DefaultEnemyAnimatorController => defaultEnemyAnimatorController;
    }
}
