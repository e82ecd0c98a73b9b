/*
 * An upgrade asset that sets what a run starts with, either income or extra levels, from a curve
 * at the current level. It records the value in UpgradeValues before handing it to the player or
 * the level loader.
 */
using _Game.Scripts.InGame.PlayerScripts;
using _Game.Scripts.Levels;
using UnityEngine;

namespace _IxneNia.GenericSystems.UpgradeSystem.Upgrades
{
    [CreateAssetMenu(fileName = "UpgradeStart", menuName = "ScriptableObjects/Upgrades/UpgradeStart")]
    public class UpgradeStart : UpgradeBase
    {
        private enum StartUpgradeType
        {
            Income,
            Level
        }

        [Header("Upgrade Start Settings")]
        [SerializeField] private AnimationCurve valueCurve;
        /// <summary>
        /// Chooses which of the two start values this asset drives.
        /// </summary>
        [SerializeField] private StartUpgradeType startUpgradeType;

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

        /// <summary>
        /// Read at call time, so the player must exist whenever Upgrade runs.
        /// </summary>
        private Player Player => Player.Instance;

        public void Upgrade()
        {
            switch (startUpgradeType)
            {
                case StartUpgradeType.Income:
                    // Stores the curve value, then gives the player's income its truncated integer
                    // part: 4.9 gives 4.
                    UpgradeValues.ChangeCurrentIncomeValue(valueCurve.Evaluate(CurrentUpgradeLevel));
                    Player.UpgradeIncome((int)UpgradeValues.CurrentIncomeValue);
                    break;
                case StartUpgradeType.Level:
                    // Rounded to the nearest integer, halves to even: 2.5 gives 2.
                    UpgradeValues.ChangeCurrentLevelValue(Mathf.RoundToInt(valueCurve.Evaluate(CurrentUpgradeLevel)));
                    LevelLoader.AddExtraLevel(UpgradeValues.CurrentLevelValue);
                    break;
            }
        }
    }
}
