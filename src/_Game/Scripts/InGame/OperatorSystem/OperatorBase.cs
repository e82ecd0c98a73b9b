/*
 * Base behaviour for a gate the player runs through. While on the CollectableMarker layer, it
 * announces itself through game signals on enable and reports its instance id on disable. The
 * first player contact dispatches OnOperatorComplete once, and subclasses supply the arithmetic
 * through GetOperationResult and Operate on two collectable stacks. A collected gate drops its
 * trigger and becomes a physics body flung away by HitWrong, with a rotation shake and a hit
 * effect. UpdateColor tints the gate's text mesh from a gradient, according to a score relative to
 * the level's maximum.
 */
using System.Linq;
using _Game.Scripts.InGame.CollectableScripts;
using _Game.Scripts.InGame.Data;
using _Game.Scripts.InGame.PlayerScripts;
using _IxneNia.Scripts.Helpers;
using _IxneNia.Scripts.Managers;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;

namespace _Game.Scripts.InGame.OperatorSystem
{
    [SelectionBase]
    public abstract class OperatorBase : MonoBehaviour, IMarkerObject
    {
        [SerializeField] private Transform rotateRoot;
        [SerializeField] private Transform positionRoot;
        [SerializeField] private GameObject hitFx;
        [SerializeField] private Transform textTopRoot;
        [SerializeField] private Transform textForwardRoot;
        [SerializeField] private Transform textRoot;
        /// <summary>
        /// RemoveOperator passes this to SetCount along with the new count.
        /// </summary>
        [SerializeField] protected float _sizeVariation;
        [SerializeField] private OperatorData operatorData;
        [SerializeField] private OperatorType operatorType;
        [SerializeField] private float additionalSpawnDistance;
        [SerializeField] private float baseOperatorSpeed;
        [SerializeField] private CollectableStack mergeCollectable;

        private Renderer _targetRenderer;

        private Player Player => Player.Instance;

        public Transform RotateRoot => rotateRoot;
        public OperatorData OperatorData => operatorData;
        public OperatorType ValueOperatorType => operatorType;
        public float AdditionalSpawnDistance => additionalSpawnDistance;
        public float BaseOperatorSpeed => baseOperatorSpeed;
        /// <summary>
        /// The stack that holds the gate's own number.
        /// </summary>
        public CollectableStack MergeCollectable => mergeCollectable;

        public enum OperatorType
        {
            Plus,
            Minus,
            X,
            Division
        }

        public bool IsCollected { get; private set; }
        private Level CurrentLevel => Level.Instance;

        private Collider _triggerCollider;
        private Rigidbody _rb;

        /// <summary>
        /// Latches on the first player contact so that OnOperatorComplete fires once per instance.
        /// </summary>
        protected bool IsTriggered;

        public int InstanceID { get; set; }

        private void Awake()
        {
            // Cached because OnDisable reports the gate by this id rather than by reference.
            InstanceID = GetInstanceID();
            _triggerCollider = GetComponent<Collider>();
            _rb = GetComponent<Rigidbody>();

            // Uses the last MeshRenderer under textRoot as the tinted text and hides it at start.
            // With none, _targetRenderer stays null and UpdateColor does nothing.
            if (textRoot.GetComponentsInChildren<MeshRenderer>().Length > 0)
            {
                var textMesh = textRoot.GetComponentsInChildren<MeshRenderer>().ToList().Last();
                _targetRenderer = textMesh;
                _targetRenderer.enabled = false;
            }
        }

        private void OnEnable()
        {
            // Only gates on the CollectableMarker layer send the create signal; OnDisable repeats
            // the same check before sending the dead signal.
            if (gameObject.layer == LayerMask.NameToLayer("CollectableMarker"))
            {
                GameSignals.Instance.OnOperatorCreate.Dispatch(this);
            }
        }

        private void OnDisable()
        {
            if (gameObject.layer == LayerMask.NameToLayer("CollectableMarker"))
            {
                GameSignals.Instance.OnOperatorDead.Dispatch(InstanceID);
            }
        }

        public void UpdateColor(float score, GradientData colorGradient, float duration = 0f, float overrideMaxScore = 0f, float delay = 0f)
        {
            if (_targetRenderer == null) return;
            var current = score;
            var maxScore = CurrentLevel.GetMaxScoreValue();

            if (overrideMaxScore > 0)
            {
                maxScore = overrideMaxScore;
            }

            // Scores above a hundred times the maximum are shown plain white.
            if (current > (maxScore * 100))
            {
                _targetRenderer.material.color = Color.white;
                return;
            }

            // Example: score 450 with max 10 gives ratio 45, then 45 / 90 × 5 = 2.5, which is used
            // directly. Ratio 90 gives exactly 5, which stays 5, and ratio 99 gives 5.5, which
            // becomes 6.
            var scoreRatio = current / maxScore;

            var scoreRatioPer90 = scoreRatio / 90f;

            var rawGradientValue = scoreRatioPer90 * 5f;

            var gradientValue = rawGradientValue switch
            {
                < 5 => rawGradientValue,
                < 5.5f => 5f,
                >= 5.5f => 6f,
            };

            var after = colorGradient.gradient.Evaluate(gradientValue);

            _targetRenderer.material.color = after;
        }

        public virtual void OnCollected(Transform hitTransform)
        {
            // Turning off the trigger stops further gate contacts, and making the body
            // non-kinematic hands the gate to physics before HitWrong pushes it.
            _triggerCollider.enabled = false;
            _rb.isKinematic = false;
            IsCollected = true;

            HitWrong(hitTransform);
        }

        public virtual void PlayCollectFx()
        {
        }

        public virtual void OnOperationFinished()
        {
        }

        public virtual void Operate(CollectableStack baseCollectable, CollectableStack mergeCollectable)
        {
        }

        public virtual long GetOperationResult(CollectableStack baseCollectable, CollectableStack mergeCollectable)
        {
            return 0;
        }

        /// <summary>
        /// What the gate makes of the crowd's value, without applying it yet.
        /// </summary>
        public long DoOperatorTypeAction(long value) => GetOperationResult(Player.MainCollectable, mergeCollectable);

        /// <summary>
        /// Throws the gate with a random impulse. Up is 1.5 to 2 times upMod, and both branches
        /// make z positive, between |zMod| and 3|zMod|; with the defaults that is up 1.65 to 2.2
        /// and z 1 to 3. The shake and hit effect play only when shake is true.
        /// </summary>
        public virtual void HitWrong(Transform hitTransform, bool shake = true, float explosionYOffset = -2f, float upMod = 1.1f, float zMod = -1f)
        {
            _rb.isKinematic = false;
            var randomForceY = Random.Range(1.5f, 2f) * upMod;
            var forceBackMod = zMod;
            var directionForce = new Vector3(0, randomForceY, 0);
            if(zMod < 0)
                directionForce.z = Random.Range(-1f, -3f) * forceBackMod;
            else
                directionForce.z = Random.Range(1f, 3f) * forceBackMod;
            
            var torqueStrength = 700;
            // The int overload of Random.Range excludes the upper bound, so each torque axis is a
            // whole number from -700 to 699.
            var randomTorqueX = Random.Range(-torqueStrength, torqueStrength);
            var randomTorqueZ = Random.Range(-torqueStrength, torqueStrength);
            var torqueForce = new Vector3(randomTorqueX, 5f, randomTorqueZ);

            _rb.AddForce(directionForce, ForceMode.Impulse);
            _rb.AddTorque(torqueForce);
            
            if (shake)
            {
                ShakeTarget(hitTransform);
                PlayHitFx(); 
            }
        }

        public void OnWallHit()
        {
            // Clearing velocity first makes the small up-and-back impulse the only motion,
            // whatever the gate was doing before.
            _rb.velocity = Vector3.zero;
            _rb.AddForce(new Vector3(0, 1f, -1f), ForceMode.Impulse);
            var torqueStrength = 400;
            var randomTorqueX = Random.Range(-torqueStrength, torqueStrength);
            var randomTorqueZ = Random.Range(-torqueStrength, torqueStrength);
            var torqueForce = new Vector3(randomTorqueX, 5f, randomTorqueZ);
            _rb.AddTorque(torqueForce);
            HapticManager.Instance.ChangeHaptic();
            PlayHitFx();
            
            ShakeTarget(transform);
        }

        private void Rotate()
        {
            rotateRoot.DOLocalRotate(Vector3.up * 360f, 3f, RotateMode.FastBeyond360)
                .SetRelative(true).SetEase(Ease.Linear);
        }

        public void PlayHitFx()
        {
            // Deactivating first means the following SetActive(true) always activates the effect
            // object, even if it was already on.
            if (hitFx != null) hitFx.SetActive(false);
            if (hitFx != null) hitFx.SetActive(true);   
        }

        private void ShakeTarget(Transform hitTransform)
        {
            // Stops running tweens and snaps the rotation to identity so shakes don't stack. The
            // first step turns the root to face opposite hitTransform over 0.2 s, while a 0.5 s
            // scale punch runs alongside.
            rotateRoot.DOKill();

            var targetRotation = hitTransform.rotation * Quaternion.Euler(0, 180, 0);
            var outDir = targetRotation.normalized.eulerAngles;
            rotateRoot.DOKill();
            rotateRoot.rotation = Quaternion.identity;

            Sequence sequence = DOTween.Sequence();
            sequence.Append(rotateRoot.DORotate(outDir, 0.2f).SetEase(Ease.Flash));
            sequence.Append(rotateRoot.DORotate(Vector3.zero, 0.3f, RotateMode.FastBeyond360)
                .SetRelative(true).SetEase(Ease.OutBack));
            rotateRoot.DOPunchScale(Vector3.one * 0.75f, 0.5f, 5, 0.1f);
        }

        private void OnTriggerEnter(Collider other)
        {
            // Gates that are already triggered or collected ignore further contacts.
            if (IsTriggered || IsCollected) return;

            if (other.CompareTag("Player"))
            {
                IsTriggered = true;
                GameSignals.Instance.OnOperatorComplete.Dispatch(this);
            }
        }
    }
}
