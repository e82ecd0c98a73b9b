/*
 * A single scene-wide spawner that sends pooled coins flying toward the coin counter and adds each
 * coin's value to the score when it lands. Awake loads the coin sprite from Resources and keeps
 * only the first instance. SpawnCoins chooses one value for the whole batch, draws up to a capped
 * number of coins from the pool, wires each to the score and builds it.
 */
using UnityEngine;
using System.Linq;
using System;
using _Game.Scripts.Managers;
using _IxneNia.Scripts.Managers;
using DG.Tweening;

namespace _IxneNia.GenericSystems.CoinSpawner
{
    public class CoinSpawner : MonoBehaviour
    {
        public static CoinSpawner Instance;

        [SerializeField] private Transform coinText;
        [SerializeField] private CoinSpawnerData coinSpawnerData;

        private CameraManager CameraManager => GameManager.Instance.CameraManager;
        private PoolManager PoolManager => GameManager.Instance.PoolManager;

        private Sprite _coinSprite;

        private void Awake()
        {
            // When runtime icon change is on, the sprite loaded from the second path replaces the
            // first.
            _coinSprite = Resources.Load<Sprite>(coinSpawnerData.CoinSpriteDirectory);
            if (coinSpawnerData.DoRuntimeIconChange)
            {
                _coinSprite = Resources.Load<Sprite>(coinSpawnerData.RuntimeIconChangeDirectory);
            }
            if (Instance == null)
            {
                Instance = this;
                return;
            }
            Destroy(gameObject);
        }

        private void IncreaseScore(int amount)
        {
            ScoreManager.Instance.IncreaseScore(amount);
        }

        public void SpawnCoins(Vector3 worldPos, int coinParticleCount, int overwriteValuePerCoin = -1, bool useWorldPos = true, bool useGravity = true, bool useRandom = false)
        {
            // useRandom takes priority. Otherwise an overwrite below 1, such as the default -1,
            // falls back to ValuePerCoin, and an overwrite of 5 gives 5 per coin. The +1 is there
            // because the int Random.Range excludes its maximum.
            var tValue = useRandom ? UnityEngine.Random.Range(coinSpawnerData.MinValuePerCoin, coinSpawnerData.MaxValuePerCoin + 1) : overwriteValuePerCoin < 1 ? coinSpawnerData.ValuePerCoin : overwriteValuePerCoin;

            // Requesting 50 coins with MaxAllowedCount 20 spawns 20.
            for (var i = 0; i < Mathf.Min(coinParticleCount, coinSpawnerData.MaxAllowedCount); i++)
            {
                var comp = PoolManager.GetObject<Coin>();
                // An empty pool ends the batch early, so fewer coins fly than were asked for.
                if (comp == null) break;

                // Removing before adding keeps exactly one subscription on a reused pooled coin,
                // so its score is not added twice.
                comp.OnCoinScored -= IncreaseScore;
                comp.OnCoinScored += IncreaseScore;
                // Coins fly toward the singleton's coinText without spread, so they follow
                // near-straight paths.
                comp.Build(worldPos, Instance.coinText.transform.position, tValue, false, PoolManager, useGravity, coinSprite: _coinSprite);
            }
        }
    }
}
