/*
 * Runs a level-end reward panel that shows progress toward a reward earned over
 * levelCountForReward levels. Initialize reads the saved progress and clamps it to the total. It
 * switches the rewarded button to Collect when progress is full and hides No Thanks when at most
 * one level is left. It then sets the sprites, wires both buttons and tweens the fill. A rewarded
 * click either collects directly or asks the ad manager for a rewarded ad, with this panel as the
 * IAdReward. A successful outcome fills the bar, fires OnRewardSuccess and destroys the panel.
 * Initialize adds listeners on every call, so it belongs once per panel.
 */
using System;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using _Game.GenericSystems.MonetizationSystems.Interfaces;
using _Game.Scripts.Managers;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LevelEndRewardSystem
{
    public class LevelEndRewardContainer : MonoBehaviour, IAdReward
    {
        [SerializeField] private Image fillImage;
        [SerializeField] private Image shadowImage;
        [SerializeField] private TextMeshProUGUI progressText;
        [SerializeField] private Button rewardedButton;
        [SerializeField] private Button noThanksButton;
        [SerializeField] private Image rewardedButtonImage;
        [SerializeField] private Image noThanksButtonImage;
        [SerializeField] private Sprite rewardedButtonSprite;
        [SerializeField] private Sprite collectButtonSprite;
        /// <summary>
        /// This is the number of levels needed for the reward, used as the denominator of the
        /// progress.
        /// </summary>
        [SerializeField] private int levelCountForReward;


        private int _savedProgress;
        private int _levelProgress;

        public event UnityAction OnRewardSuccess;
        public event UnityAction OnRewardFail;

        public void Initialize(Sprite targetItemColorSprite, Sprite targetItemShadowSprite)
        {
            // The saved progress counts the levels won toward the reward, out of the levels it takes.
            _savedProgress = GameManager.Instance.SaveManager.ActiveData.levelEndRewardProgress;
            _levelProgress = levelCountForReward;

            // Clamping keeps the display within the total: a saved 7 with 5 needed shows 5/5.
            if (_savedProgress >= _levelProgress)
            {
                _savedProgress = _levelProgress;
                //switch reward button to collect
                rewardedButtonImage.sprite = collectButtonSprite;
                rewardedButtonImage.GetComponentInChildren<TextMeshProUGUI>(true).text = "Collect";
            }

            // With 5 needed, a saved 4 or more hides No Thanks. This is the same threshold at
            // which RewardedButton_Click collects without an ad.
            if (_savedProgress + 1 >= _levelProgress)
            {
                //hide no thanks button
                noThanksButtonImage.gameObject.SetActive(false);
            }

            fillImage.sprite = targetItemColorSprite;
            shadowImage.sprite = targetItemShadowSprite;

            rewardedButton.onClick.AddListener(RewardedButton_Click);
            noThanksButton.onClick.AddListener(DestroyLevelEndRewardPanel);

            progressText.text = _savedProgress + "/" + _levelProgress;

            // The float cast avoids integer division. A saved 2 of 5 gives 40, which becomes a
            // fillAmount of 0.4 tweened over 2 seconds.
            float tweenValue = (float)_savedProgress / _levelProgress * 100;
            DOTween.To(() => fillImage.fillAmount, x => fillImage.fillAmount = x, tweenValue / 100, 2f);
        }

        private void RewardedButton_Click()
        {
            // At one level short of the total or beyond, the reward is granted without showing an
            // ad.
            if (_savedProgress + 1 >= _levelProgress)
            {
                CollectButton_Click();
                return;
            }

            // The panel passes itself as the IAdReward, whose methods below handle the ad's
            // outcome.
            GameManager.Instance.AdManager.RewardAd(this);
        }

        public void OnReward()
        {
            // The expression 100 / 100 is integer 1, so the bar tweens to full over 1 second. The
            // success event and the destruction wait for the tween to complete.
            DOTween.To(() => fillImage.fillAmount, x => fillImage.fillAmount = x, 100 / 100, 1f).OnComplete(delegate
            {
                FireOnRewardSuccess();
                DestroyLevelEndRewardPanel();
            });
        }

        /// <summary>
        /// On failure the panel stays open with both buttons still wired, and only OnRewardFail is
        /// raised.
        /// </summary>
        public void OnRewardFailed()
        {
            FireOnRewardFail();
        }

        /// <summary>
        /// A skipped ad is treated the same as a failed one.
        /// </summary>
        public void OnRewardSkipped()
        {
            FireOnRewardFail();
        }

        public string GetRewardName() => "level_end_reward";

        public float GetRewardAmount() => 1;

        private void CollectButton_Click()
        {
            DOTween.To(() => fillImage.fillAmount, x => fillImage.fillAmount = x, 100 / 100, 1f).OnComplete(delegate
            {
                FireOnRewardSuccess();
                DestroyLevelEndRewardPanel();
            });
        }

        /// <summary>
        /// No Thanks also comes here, closing the panel without raising any event and leaving the
        /// saved progress untouched.
        /// </summary>
        private void DestroyLevelEndRewardPanel()
        {
            Destroy(gameObject);
        }

        private void FireOnRewardSuccess()
        {
            OnRewardSuccess?.Invoke();
        }

        private void FireOnRewardFail()
        {
            OnRewardFail?.Invoke();
        }
    }
}
