/*
 * An upgrade asset that, each time it is bought or restored from a save, evaluates a speed curve
 * at the current level and writes the result into one static speed setting or player field, chosen
 * in the inspector.
 */
using _Game.Scripts.InGame.FireScripts;
using _Game.Scripts.InGame.PlayerScripts;
using _Game.Scripts.InGame.UnitScripts;
using _Game.Scripts.InGame.WorldScripts;
using UnityEngine;

namespace _IxneNia.GenericSystems.UpgradeSystem.Upgrades
{
    [CreateAssetMenu(fileName = "UpgradeSpeed", menuName = "ScriptableObjects/Upgrades/UpgradeSpeed")]
    public class UpgradeSpeed : UpgradeBase
    {
        private enum SpeedTargets
        {
            PlayerMoveSpeed,
            PlayerFireClearSpeed,
            VolunteerRecruitmentSpeed,
            SiloFillSpeed
        }

        [Header("Upgrade Speed Settings")]
        [SerializeField] private AnimationCurve speedCurve;
        [SerializeField] private bool roundToInt;
        [SerializeField] private SpeedTargets speedTarget;
        
        public override void OnUpgraded()
        {
            base.OnUpgraded();
            
            Upgrade();
        }

        public override void ApplyUpgradeFromSave()
        {
            base.ApplyUpgradeFromSave();
            
            Upgrade();
        }

        public void Upgrade()
        {
            // Computed once for every target; at level 3 with a curve value of 1.5, rounding gives
            // 2 and no rounding gives 1.5.
            float value = roundToInt ? Mathf.RoundToInt(speedCurve.Evaluate(CurrentUpgradeLevel)) : speedCurve.Evaluate(CurrentUpgradeLevel);
            // Overwrites the target, so the curve must give the total for a level, not a step.
            switch (speedTarget)
            {
                case SpeedTargets.PlayerMoveSpeed:
                    // Player.Instance must exist when this runs, or this line throws.
                    Player.Instance.PlayerHolder.ForwardMovement.ExtraPlayerSpeed = value;
                    break;
                case SpeedTargets.PlayerFireClearSpeed:
                    FireBC.ExtinguishSpeed = value;
                    break;
                case SpeedTargets.VolunteerRecruitmentSpeed:
                    NPCSpawnPointBC.SpawnMultiplier = value;
                    break;
                case SpeedTargets.SiloFillSpeed:
                    SiloBC.FillSpeed = value;
                    break;
            }
        }
    }
}
