/*
 * The player's own collectable stack: on top of CollectableStack it owns the costume and accessory
 * models, their colours, and the player's particles and trail. Costume and accessory changes go
 * through the event bus: ChangeCostume(CostumeData) and ChangeAcc(AccessoryData) emit events, and
 * the listeners registered in OnEnable turn each payload into its blueprint and swap the model
 * under its root. The step-colouring particle is timed with DOTween delayed calls whose id is the
 * transform's instance id, so a new play, a stop or the level-start event cancels whichever call
 * is pending.
 */
namespace _Game.Scripts.InGame.CollectableScripts {
    using _Game.Scripts.InGame.Cosmetic;
    using _Game.Scripts.InGame.Cosmetic.Data;
    using _Game.Scripts.InGame.Features;
    using _Game.Scripts.InGame.StoreSystem;
    using _Game.Scripts.InGame.Utils;
    using _Game.Scripts.Utils;
    using DG.Tweening;
    using MoreMountains.Tools;
    using UnityEngine;

    public class CollectablePlayer : CollectableStack {
        [SerializeField] private Transform costumeRoot;
        [SerializeField] private GameObject obstacleHitParticle;
        [SerializeField] private GameObject enemyEatParticle;
        [SerializeField] private GameObject reviveParticle;
        [SerializeField] private Transform particleSpawnRoot;
        [SerializeField] private ParticleSystem stepColoringParticle;
        [SerializeField] private float changeParticleDuration;
        [SerializeField] private Renderer symbolRenderer;
        [SerializeField] private Renderer detailRenderer;
        [SerializeField] private Transform accessoryParent;
        [SerializeField] private ParticleSystem deathFx;
        [SerializeField] private ParticleSystem deathSmokeFx;
        [SerializeField] private ParticleSystem rushFx;
        [SerializeField] private ParticleSystem boingFx;
        [SerializeField] private TrailRenderer trailRenderer;
        [SerializeField] private int bonusForwardOffset;
        private bool stopChangeParticle;

        private bool _isRegistered;

        private CosmeticManager CosmeticManager => CosmeticManager.Instance;
        /// <summary>
        /// Searches the scene on every read and, because of the true argument, also finds an
        /// inactive manager.
        /// </summary>
        private StoreUIManager StoreUIManager => FindObjectOfType<StoreUIManager>(true);
        public ParticleSystem ChangeParticle => stepColoringParticle;
        public ParticleSystem DeathFx => deathFx;
        public ParticleSystem DeathSmokeFx => deathSmokeFx;
        public ParticleSystem RushFx => rushFx;
        public ParticleSystem BoingFx => boingFx;
        public TrailRenderer TrailRenderer => trailRenderer;
        public int BonusForwardOffset => bonusForwardOffset;
        /// <summary>
        /// The inherited holder node serves as the first node of the chain.
        /// </summary>
        public CollectableHolderPoint FirstCollectableNode => CollectableHolderPoint;

        public void OnGameStarted() {
            trailRenderer.emitting = true;
        }

        /// <summary>
        /// In the bonus run the main collectable stops meeting stacks, gates and doors.
        /// </summary>
        public void DisableMainCollectable() {
            TriggerCollider.enabled = false;
        }

        /// <summary>
        /// The main collectable's colour follows its value.
        /// </summary>
        public void UpdateMainCollectableValueLevel() {
            // The value is normalised against MaxValue before it drives UpdateGlobal.
            UpdateGlobal(TotalValue.NormalizeValue(MaxValue));
        }

        public void SpawnReviveParticle() {
            reviveParticle.SetActive(true);
            Debug.Log("spawn revive particle");
        }

        public void SpawnEnemyEatParticle() {
            // The effect is parented to the spawn root at zero local pose so it follows the
            // player.
            var repulsion = Instantiate(enemyEatParticle);
            repulsion.transform.SetParent(particleSpawnRoot);
            repulsion.transform.localPosition = Vector3.zero;
            repulsion.transform.localRotation = Quaternion.identity;
        }

        public void SpawnObstacleHitParticle() {
            var repulsion = Instantiate(obstacleHitParticle);
            repulsion.transform.SetParent(particleSpawnRoot);
            repulsion.transform.localPosition = Vector3.zero;
            repulsion.transform.localRotation = Quaternion.identity;
        }

        public void PlayChangeParticle() {
            stopChangeParticle = false;

            // Cancels a pending stop left by an earlier play or by StopChangeParticle, so an old
            // timer cannot cut the new play short.
            DOTween.Kill(transform.GetInstanceID());

            DOVirtual.DelayedCall(changeParticleDuration, () => {
                // If the particle has already stopped, the timer does nothing; otherwise it goes
                // through StopChangeParticle, which lets the particle run another half second.
                if (!stepColoringParticle.isPlaying) return;
                StopChangeParticle();
            }).SetId(transform.GetInstanceID());

            stepColoringParticle.Play();
        }

        public void StopChangeParticle() {
            stopChangeParticle = true;

            // Kills the pending auto-stop; the half-second stop call below takes the same id, so a
            // replay within that half second kills it too.
            DOTween.Kill(transform.GetInstanceID());

            DOVirtual.DelayedCall(.5f, () => { stepColoringParticle.Stop(); }).SetId(transform.GetInstanceID());
        }

        protected override void Start() {
            base.Start();
            // On each level start, any pending play or stop timer for this transform is killed, so
            // a timer queued in the previous level does not fire.
            EventManager.AddListener(InGameEventType.OnStartLevel.ToString(), DisposeOnEnd);
        }

        private void DisposeOnEnd() {
            DOTween.Kill(transform.GetInstanceID());
        }

        protected override void OnEnable() {
            base.OnEnable();
            EventManager.AddListener(InGameEventType.OnCostumeChange.ToString(),
                ChangeCostumeModel);
            EventManager.AddListener(InGameEventType.OnChangeAccessoryCostume.ToString(),
                ChangeAccModel);
        }

        protected override void OnDisable() {
            base.OnDisable();
            EventManager.RemoveListener(InGameEventType.OnCostumeChange.ToString(),
                ChangeCostumeModel);
            EventManager.RemoveListener(InGameEventType.OnChangeAccessoryCostume.ToString(),
                ChangeAccModel);
        }

        public void ChangeCostume(CostumeData costumeData) {
            // The swap happens in listeners, including this object's ChangeCostumeModel while it
            // is enabled, so a disabled player keeps its model.
            EventManager.Emit(InGameEventType.OnCostumeChange.ToString(), costumeData);
        }

        public void ChangeCostume(GameObject targetCostumePrefab) {
            // Expects at most one costume under the root and destroys only child 0; Destroy takes
            // effect at frame end, so the old model still exists while the new one is created.
            if (costumeRoot.childCount > 0) {
                Destroy(costumeRoot.GetChild(0).gameObject);
            }

            // The prefab keeps its own local pose under the root, then its position is snapped
            // onto the root.
            var obj = Instantiate(targetCostumePrefab, costumeRoot);
            obj.transform.localPosition = Vector3.zero;
        }

        public void ChangeCostume(CostumeBase targetCostumeBase) {
            ChangeCostume(targetCostumeBase.targetPrefab);

            // Renderer.material gives each renderer its own material instance, so the tint stays
            // off the shared material asset.
            symbolRenderer.material.color = targetCostumeBase.bodyMaterial.color;
            detailRenderer.material.color = targetCostumeBase.bodyMaterial.color;
            stepColoringParticle.startColor = targetCostumeBase.bodyMaterial.color;

            symbolRenderer.material.mainTexture = targetCostumeBase.symbolMaterial.mainTexture;

            // The gradients change only when the costume overrides them; otherwise the ones
            // already set stay, with true marking the default set and false the negative set.
            if (targetCostumeBase.defaultGradientOverride) {
                IDGradientFolder.Update(targetCostumeBase.defaultGradients, true);
                IDGradientFolder.Update(targetCostumeBase.negativeGradients, false);
            }
        }

        private void ChangeCostumeModel(CostumeData costumeData) {
            // The blueprint resolves to the GameObject overload, so the event swaps only the
            // model; colours, texture and gradients are set only by the CostumeBase overload.
            ChangeCostume(costumeData.CosmeticBlueprint);
        }

        private void ChangeAccModel(AccessoryData accData) {
            // Same GameObject overload path as ChangeAcc(GameObject), which replaces the accessory
            // and runs its Init.
            ChangeAcc(accData.CosmeticBlueprint);
        }

        public void ChangeAcc(AccessoryData accData) {
            EventManager.Emit(InGameEventType.OnChangeAccessoryCostume.ToString(), accData);
        }

        public void ChangeAcc(GameObject targetCostumePrefab) {
            if (accessoryParent.childCount > 0) {
                Destroy(accessoryParent.GetChild(0).gameObject);
            }

            var obj = Instantiate(targetCostumePrefab, accessoryParent);
            obj.transform.localPosition = Vector3.zero;
            // The accessory prefab must carry an AccessoryBase; without one, GetComponent returns
            // null and the Init call throws.
            obj.GetComponent<AccessoryBase>().Init();
        }

        public void ChangeAcc(AccessoryBase targetAcc) {
            ChangeAcc(targetAcc.targetPrefab);
        }

        private void Update() {
        }
    }
}
