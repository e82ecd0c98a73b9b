/*
 * Resources-loaded assets supply the runner's prefabs. The database asset points to the crowd
 * spawner and the particle spawner. The particle spawner makes trail projectiles and holds the
 * floating-text spawner, and each spawn is a new instance. ReferenceSO holds one shared index.
 */
using System;
using _Game.Scripts.InGame.CollectableScripts;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace _Game.Scripts.Utils
{
    /// <summary>
    /// The runner's spawners, from one asset in Resources.
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObject/ScriptableObjectDatabase", fileName = "ScriptableObjectDatabase")]
    public class ScriptableObjectDatabase : ScriptableObject
    {
        [SerializeField] private CollectablePlayerManager collectablePlayerManagerSo;
        [SerializeField] private ParticleManager particleManagerSo;

        /// <summary>
        /// Each read of Instance calls Resources.Load with the type name, so the asset must have
        /// exactly that name and sit in a Resources folder; otherwise the read gives null.
        /// </summary>
        public static ScriptableObjectDatabase Instance => Resources.Load<ScriptableObjectDatabase>(nameof(ScriptableObjectDatabase));
        public CollectablePlayerManager CollectablePlayerManagerSo => collectablePlayerManagerSo;
        public ParticleManager ParticleManagerSo => particleManagerSo;
    }

    /// <summary>
    /// Runner numbers that several parts share, from one asset in Resources.
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObject/ReferenceSO", fileName = "ReferenceSO")]
    public class ReferenceSO : ScriptableObject
    {
        [SerializeField] private int collectableBonusIndex;

        /// <summary>
        /// As with the database, the asset is loaded by name on every read.
        /// </summary>
        public static ReferenceSO Instance => Resources.Load<ReferenceSO>(nameof(ReferenceSO));
        public int CollectableBonusIndex => collectableBonusIndex;
    }

    /// <summary>
    /// A crowd member to spawn: its start value and how many it counts for.
    /// </summary>
    public readonly struct PlayerSpawnData
    {
        public long StartValue { get; }
        public int Count { get; }

        public PlayerSpawnData(long startValue, int count)
        {
            StartValue = startValue;
            Count = count;
        }
    }

    [CreateAssetMenu(menuName = "ScriptableObject/CollectablePlayerManager", fileName = "CollectablePlayerManager")]
    public class CollectablePlayerManager : ScriptableObject
    {
        [SerializeField] private CollectableStack playerPrefab;

        /// <summary>
        /// Each call instantiates the prefab at the given position and rotation; the caller owns
        /// the new object.
        /// </summary>
        public CollectableStack SpawnPlayer(PlayerSpawnData data, Vector3 position, Quaternion rotation) => Instantiate(playerPrefab, position, rotation);
    }

    [CreateAssetMenu(menuName = "ScriptableObject/ParticleManager", fileName = "ParticleManager")]
    public class ParticleManager : ScriptableObject
    {
        [SerializeField] private TrailProjectile collectableTrailProjectile;
        [SerializeField] private CollectTextParticles collectTextParticlesSo;

        public CollectTextParticles CollectTextParticlesSo => collectTextParticlesSo;

        /// <summary>
        /// Each call makes a new copy at the prefab's own position. SpawnProjectile3 moves it to
        /// its start first, while SpawnProjectile flies it from wherever it already is.
        /// </summary>
        public TrailProjectile SpawnCollectableTrailProjectile() => Instantiate(collectableTrailProjectile);
    }

    /// <summary>
    /// Floating "+N" texts over the crowd.
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObject/CollectTextParticles", fileName = "CollectTextParticles")]
    public class CollectTextParticles : ScriptableObject
    {
        [SerializeField] private TextMeshPro textPrefab;
        [SerializeField] private Color addColor = Color.white;
        [SerializeField] private Color removeColor = Color.red;

        public void SpawnParticle(int value, bool isAdd, bool isEnemy, bool rise, Vector3 position)
        {
            var text = Instantiate(textPrefab, position, Quaternion.identity);
            // The sign comes from isAdd, so value is written as a magnitude: value 5 with isAdd
            // false shows "-5".
            text.text = (isAdd ? "+" : "-") + value;
            // Only an add for a non-enemy gets the add colour. Every removal, and every enemy text
            // even when adding, gets the remove colour.
            text.color = isAdd && !isEnemy ? addColor : removeColor;
            if (rise) text.transform.DOMoveY(position.y + 1f, 0.5f);
            // The rise and the lifetime both last 0.5 s, so the text is destroyed just as it
            // reaches one unit up.
            Destroy(text.gameObject, 0.5f);
        }
    }

    /// <summary>
    /// A trail that flies to a point and is gone when it lands.
    /// </summary>
    public class TrailProjectile : MonoBehaviour
    {
        public void SpawnProjectile(Vector3 target, float duration, Action onComplete = null)
        {
            // The object moves in world space to the target over the duration, then Land runs the
            // callback and destroys it.
            transform.DOMove(target, duration).OnComplete(() => Land(onComplete));
        }

        /// <summary>
        /// Flies along the curve from start to end bent toward the control point.
        /// </summary>
        public void SpawnProjectile3(Vector3 start, Vector3 end, Vector3 control, int steps, float duration, Action onComplete, Ease ease)
        {
            // Snapping to start first keeps the first frame of the tween from jumping from the old
            // position.
            transform.position = start;
            DOVirtual.Float(0f, 1f, duration, t =>
            {
                var a = Vector3.Lerp(start, control, t);
                var b = Vector3.Lerp(control, end, t);
                // Two nested lerps trace a quadratic Bezier curve. On one axis with start 0,
                // control 2 and end 0 at t = 0.5, a is 1 and b is 1, so the position is 1, half
                // the control's height.
                transform.position = Vector3.Lerp(a, b, t);
            }).SetEase(ease).OnComplete(() => Land(onComplete));
        }

        private void Land(Action onComplete)
        {
            // The callback runs before Destroy, and Destroy only takes effect at the end of the
            // frame, so the callback can still read the projectile.
            onComplete?.Invoke();
            Destroy(gameObject);
        }
    }
}
