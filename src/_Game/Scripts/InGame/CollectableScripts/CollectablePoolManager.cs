using System.Collections.Generic;
using UnityEngine;

namespace _Game.Scripts.InGame.CollectableScripts
{
    /// <summary>
    /// The crowd members spawned for the player, kept under one parent.
    /// </summary>
    public class CollectablePoolManager : MonoBehaviour
    {
        [SerializeField] private Transform playersListParent;

        public static CollectablePoolManager Instance { get; private set; }
        public Transform PlayersListParent => playersListParent;
        public List<CollectableStack> ActivePlayersList { get; } = new List<CollectableStack>();

        private void Awake()
        {
            Instance = this;
        }

        public void AddPlayer(CollectableStack player)
        {
            player.transform.SetParent(playersListParent);
            ActivePlayersList.Add(player);
        }

        /// <summary>
        /// Members from the index on go back to the pool.
        /// </summary>
        public void RetreatByIndex(int index)
        {
            for (var i = ActivePlayersList.Count - 1; i >= Mathf.Max(index, 0); i--)
            {
                ActivePlayersList[i].CollectableStates = CollectableStates.InPool;
                ActivePlayersList[i].gameObject.SetActive(false);
                ActivePlayersList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Where a gate lands beside the crowd's node: right or left, one node ahead.
    /// </summary>
    public static class CollectableData
    {
        public static readonly Vector2 RightRelative = new Vector2(1f, 1f);
        public static readonly Vector2 LeftRelative = new Vector2(-1f, 1f);
    }

    /// <summary>
    /// The collectables by their ID.
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObject/CollectableDatabase", fileName = "CollectableDatabase")]
    public class CollectableDatabase : ScriptableObject
    {
        [SerializeField] private List<CollectableStack> collectableConfigs;

        public List<CollectableStack> CollectableConfigs => collectableConfigs;

        public CollectableStack GetCollectable(string id) => collectableConfigs.Find(c => c.ID == id);
    }
}
