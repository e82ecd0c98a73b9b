/*
 * Links level wins to the level-end reward panel. Init prepares the container with the configured
 * sprites and subscribes to two events. On reward success, the saved progress is reset to 0 and
 * saved, then the target cosmetic is unlocked. On each win reported by UIManager, the progress is
 * incremented and saved, the next reward cosmetic is chosen and the panel is activated. Init has
 * to run before a win for these subscriptions to exist.
 */
using _Game.Scripts.Data;
using _Game.Scripts.InGame.Cosmetic;
using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.InGame.ManagerSystem;
using _Game.Scripts.Managers;
using _IxneNia.Scripts.Helpers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LevelEndRewardSystem
{
    public class LevelEndRewardManager : MonoBehaviour, IManager, IMarkerObject
    {
        [SerializeField] LevelEndRewardContainer levelEndRewardContainer;
        [SerializeField] private Sprite color;
        [SerializeField] private Sprite shadow;
        private CosmeticData _targetCosmeticData;
        private ResourceContainer _resourceContainer;
        public int InstanceID { get; private set; }
        public bool IsInit { get; private set; }

        public void Init(ResourceContainer resourceContainer)
        {
            Debug.Log("LevelEndRewardManager Initialized");
            _resourceContainer = resourceContainer;
            InstanceID = GetInstanceID();

            levelEndRewardContainer.Initialize(color, shadow);
            levelEndRewardContainer.OnRewardSuccess += () =>
            {
                // The count is reset and saved before the unlock, so the progress starts over from
                // zero.
                GameManager.Instance.SaveManager.ActiveData.levelEndRewardProgress = 0;
                GameManager.Instance.SaveManager.Save();
                UnlockTargetCosmetic();
            };
            // The sender and arguments of the win event are ignored.
            UIManager.Instance.OnWinCase += (sender, args) => FireOnLevelEnd();
            IsInit = true;
        }

        /// <summary>
        /// A won level is one more toward the reward, saved at once, and the reward panel shows.
        /// </summary>
        private void FireOnLevelEnd()
        {
            GameManager.Instance.SaveManager.ActiveData.levelEndRewardProgress++;
            GameManager.Instance.SaveManager.Save();
            // If there is no CosmeticManager instance, the target stays null and a later success
            // unlocks nothing. The second output of the call is discarded.
            _targetCosmeticData = CosmeticManager.Instance ? CosmeticManager.Instance.GetNextEndRewardedCosmeticData(out _) : null;
            if (levelEndRewardContainer) levelEndRewardContainer.gameObject.SetActive(true);
        }

        /// <summary>
        /// A collected reward unlocks the cosmetic the progress was leading to.
        /// </summary>
        private void UnlockTargetCosmetic()
        {
            // The type test chooses between a costume unlock and an accessory unlock. A null
            // target or any other type unlocks nothing.
            if (_targetCosmeticData is CostumeData) CosmeticManager.Instance.UnlockCostume(_targetCosmeticData);
            else if (_targetCosmeticData is AccessoryData) CosmeticManager.Instance.UnlockAccessory(_targetCosmeticData);
        }
    }
}
