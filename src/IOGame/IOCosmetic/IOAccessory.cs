/*
 * Places copies of the accessory prefab under a list of anchor points and resizes the accessory's
 * trails and particles to match. Initialize must run first, since SetMultiple instantiates from
 * the accessory data it stores. SetMinMaxSize must also run before SetMultiple, since its two
 * values bound the size factor that the trail and particle passes apply. Those passes run only
 * when at least one copy was spawned, and they read the first copy's x scale.
 */
using System.Collections.Generic;
using System.Linq;
using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.InGame.Data;
using _Game.Scripts.InGame.Features;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace IOGame.IOCosmetic
{
    public class IOAccessory : MonoBehaviour
    {
        [SerializeField] private AccessoryBase accessoryBase;
        [SerializeField] private AnimationLayerData ioLayerData;
        [SerializeField] private bool useMultiple;
        [SerializeField] private List<Transform> multipleSpawnRootList;
        [SerializeField] private bool haveTrail;
        [SerializeField] private List<TrailRenderer> trailList;
        [SerializeField] private bool haveParticle;
        [SerializeField] private List<ParticleSystem> particleList;
        [SerializeField] private bool useBaseColor;
        /// <summary>
        /// The accessory's own type, and the animator layer it plays when worn with a costume,
        /// which also names the render layer of the coloured parts.
        /// </summary>
        public IOItemType itemType;
        public IOItemType layerName;
        public bool UseBaseColor => useBaseColor;
        public string LayerName => layerName.ToString();
        private AccessoryData _accessory;
        public Vector3 RotateOffset => rotateOffset;

        public AnimationLayerData IOLayerData => ioLayerData;
        
        private Vector3 rotateOffset;
        public void Initialize(AccessoryData accessoryData)
        {
            _accessory = accessoryData;

            // Only the rotation offset is copied here; the rest of the accessory data is read
            // later through _accessory.
            rotateOffset = accessoryData.AccPrefab.RotateOffset;
        }
        
        public void SetMinMaxSize(float minSize, float maxSize)
        {
            _minSize = minSize;
            _maxSize = maxSize;
        }
        
        public void SetMultiple(IOCostume costumeBase)
        {
            List<IOAccessory> iOAccessory = new List<IOAccessory>();
            // Nothing spawns unless the flag is set, at least one root exists and Initialize has
            // stored the data; when nothing spawns, the trail and particle passes below are
            // skipped too.
            if (useMultiple && multipleSpawnRootList.Count > 0 && _accessory != null)
            {
                foreach (var root in multipleSpawnRootList)
                {
                    var accessoryInstance = Instantiate(_accessory.AccessoryPrefab, root);
                    // Each copy is reset to sit exactly on its root, so the first copy's local x
                    // scale read below is 1.
                    accessoryInstance.transform.localPosition = Vector3.zero;
                    accessoryInstance.transform.localRotation = Quaternion.identity;
                    accessoryInstance.transform.localScale = Vector3.one;
                    iOAccessory.Add(accessoryInstance.GetComponent<IOAccessory>());
                }
            }

            if (haveTrail && trailList.Count > 0 && iOAccessory.Count > 0)
            {
                foreach (var trail in trailList.Where(trail => trail))
                {
                    // The factor is Lerp(min, max, (x - min) / (max - min)). Lerp clamps its
                    // weight to 0..1, so this equals x held inside min..max: with min 0.5, max 2
                    // and x 1, the weight is 1/3 and the factor is 1. min and max must differ, or
                    // the weight divides by zero. Multiplying widthMultiplier compounds on each
                    // call.
                    trail.widthMultiplier *= Mathf.Lerp(_minSize, _maxSize,
                        (((iOAccessory[0].transform.localScale.x) - _minSize) / (_maxSize - _minSize)));

                    // The old curve's last key, scaled by the same factor, becomes the middle key
                    // of a new width curve that starts at 1 and tapers to 0, replacing the
                    // existing keys.
                    var newSizeValue =(trail.widthCurve.keys[trail.widthCurve.keys.Length - 1]).value * Mathf.Lerp(_minSize, _maxSize,
                        (((iOAccessory[0].transform.localScale.x) - _minSize) / (_maxSize - _minSize)));

                    Keyframe[] keyframesX = new Keyframe[]
                    {
                        new Keyframe(0, 1f),
                        new Keyframe(0.5f, newSizeValue),
                        new Keyframe(1f, 0f)
                    };

                    AnimationCurve newCurveX = new AnimationCurve(keyframesX);
                    trail.widthCurve = newCurveX;
                }
            }
            
            if (haveParticle && particleList.Count > 0 && iOAccessory.Count > 0)
            {
                foreach (var particle in particleList.Where(particle => particle))
                {
                    // Particles get the same factor on their transform scale, and a
                    // size-over-lifetime curve built the same way as the trail's.
                    particle.transform.localScale *= Mathf.Lerp(_minSize, _maxSize,
                        (((iOAccessory[0].transform.localScale.x) - _minSize) / (_maxSize - _minSize)));

                    var newSizeValue =(particle.sizeOverLifetime.size.curve.keys[particle.sizeOverLifetime.size.curve.keys.Length - 1]).value * Mathf.Lerp(_minSize, _maxSize,
                        (((iOAccessory[0].transform.localScale.x) - _minSize) / (_maxSize - _minSize)));

                    Keyframe[] keyframes = new Keyframe[]
                    {
                        new Keyframe(0f, 1f),
                        new Keyframe(0.5f, newSizeValue), 
                        new Keyframe(1f, 0f)
                    };

                    AnimationCurve newCurve = new AnimationCurve(keyframes);
                    var sizeOverLifetime = particle.sizeOverLifetime;
                    // The curve is set with a multiplier of 1, so its keys give the particle size
                    // directly.
                    sizeOverLifetime.size = new ParticleSystem.MinMaxCurve(1f, newCurve);
                }
            }
        }

        public void FireOnSizeChanged(float size)
        {
        }

        private float _minSize, _maxSize;
    }
}
