/*
 * Runs a bonus wheel panel. Build slides the panel into place, multiplies the level score by
 * CurrentMultiplier, shows the result and lets the wheel swing once the move completes, after
 * which Update rocks rotateRoot each frame. The spin button shows the Win screen at once, and the
 * skip button asks the ad manager for a rewarded ad, with this object as the IAdReward callback.
 * Every path that leaves the panel hands a callback to UIManager.Delay, runs the result as a
 * coroutine, and switches to the Finish screen; Close does the same unless this is the last level.
 */
using System;
using _Game.GenericSystems.MonetizationSystems.Interfaces;
using _Game.Scripts.Enums;
using _Game.Scripts.Managers;
using _IxneNia.Scripts.Managers;
using IxneNia.GenericSystems.EconomySystem;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace _Game.Scripts.InGame.Bonus
{
    public class SpinController : MonoBehaviour , IAdReward
    {
        [SerializeField] private Transform root;
        [SerializeField] private RectTransform rotateRoot;
        [SerializeField] private float zRotateValueMax;
        [SerializeField] private float zRotateValueMin;
        [SerializeField] private Button spinButton;
        [SerializeField] private Button skipButton;
        [SerializeField] private TextMeshProUGUI claimTextField;

        /// <summary>
        /// The multiplied score captured by Build and shown in claimTextField.
        /// </summary>
        private int _levelScore;
        /// <summary>
        /// Swing phase, counted up to 1.5 s and back down to 0, with reverse picking the direction.
        /// </summary>
        private float _timer;
        /// <summary>
        /// Grows while _timer sits at or past 1.5 and damps the swing in UpdateSpin.
        /// </summary>
        private float _settleTimer;
        private bool reverse;
        private int _valueContainer;
        /// <summary>
        /// Gates UpdateSpin: Build clears it and the end of the move tween sets it.
        /// </summary>
        public bool CanSpin { get; set; }

        // Singleton 
        private ScoreManager ScoreManager =>ScoreManager.Instance;
        private UIManager UIManager => UIManager.Instance;
        private Level CurrentLevel => LevelManager.Instance.CurrentLevel;
        /// <summary>
        /// Must be set before Start runs, since Start reads it for the labels and Build for the
        /// score; left at 0, the labels read 0 and Build sets the score to 0.
        /// </summary>
        public float CurrentMultiplier { get; set; }

        // Start is called before the first frame update
        void Start()
        {
            // A small 2 degree starting tilt; UpdateSpin overwrites the rotation on every frame
            // once CanSpin is true.
            rotateRoot.rotation = Quaternion.Euler(0, 0, 2);
            
            // The first three children of root show the multiplier times 1, 2 and 4, so a
            // multiplier of 1.5 gives 1.5, 3 and 6.
            for (int i = 0; i < 3; i++)
            {
                if (i == 2)
                    root.GetChild(i).GetComponent<TMP_Text>().text = (CurrentMultiplier * 4).ToString();
                else if (i == 1)
                    root.GetChild(i).GetComponent<TMP_Text>().text = (CurrentMultiplier * 2).ToString();
                else
                    root.GetChild(i).GetComponent<TMP_Text>().text =  CurrentMultiplier.ToString();
            }
        }

        public void Build()
        {
            // The wheel swings once it is in place.
            transform.DOMoveY(0, .5f).OnComplete(() => CanSpin = true);


            spinButton.interactable = true;
            skipButton.interactable = true;

            CurrentLevel.IsWinContinue = true;
            // This runs in the same call as the tween start, so the swing stays off until the 0.5
            // s move finishes and sets CanSpin back to true.
            CanSpin = false;

            // The product is truncated to int, so 1.5 turns 37 into 55. Each call of Build
            // multiplies the score again.
            ScoreManager.LevelScore.Value = (int)(ScoreManager.LevelScore.Value * CurrentMultiplier);
            _levelScore = ScoreManager.LevelScore.Value;
            claimTextField.text = (_levelScore + "");
        }

        public void Close()
        {
            gameObject.SetActive(false);
            Delay();
        }

        private void Delay()
        {
            // On the last level nothing is scheduled, so the panel only hides.
            if(CurrentLevel.LastLevel)
                return;
       
            
            var coroutine = UIManager.Delay(1.5f, () =>
            {
                UIManager.OnSwitchScreen?.Invoke(ScreenType.Finish);
            });

            StartCoroutine(coroutine);
        }


        void Update()
        {
            UpdateSpin();
        }

        /// <summary>
        /// Shows Win at once and schedules Finish; the skip button is locked so a rewarded ad can
        /// no longer be requested after a spin.
        /// </summary>
        public void OnSpinButtonPressed()
        {


            var coroutine = UIManager.Delay(2f, () =>
            {
                UIManager.OnSwitchScreen?.Invoke(ScreenType.Finish);
            });

            StartCoroutine(coroutine);

            skipButton.interactable = false;

            CurrentLevel.Skipped = false;
            
            UIManager.OnSwitchScreen?.Invoke(ScreenType.Win);
        }

        public void OnSkipButtonPressed()
        {
            GameManager.AdManager.RewardAd(this);
        }

        private void UpdateSpin()
        {
            if(!CanSpin) return;
            if (!reverse)
                _timer += Time.deltaTime;
            else
            {
                _timer -= Time.deltaTime;
            }

            // The timer goes up to 1.5 s and back down to 0. The _settleTimer counter advances only on
            // the frame that passes 1.5.
            if (_timer >= 1.5f)
            {
                reverse = true;
                _settleTimer += Time.deltaTime;
            }
            else if (_timer <= 0)
                reverse = false;

            // rad rocks between -4 and 4 degrees, two cycles per second of _timer; rad2 swings
            // between -40 and 40 as _settleTimer grows. At _timer 0.125 and _settleTimer 0, rad is
            // 4 and rad2 is 40, so distance is 0.75 times -36, which is -27.
            float rad = Mathf.Sin(4 * Mathf.PI * _timer) * 4f;
            float rad2 = Mathf.Cos(4 * Mathf.PI * _settleTimer) * 40f;
            float filterTimer = _settleTimer/2;
            // The interpolation factor is _settleTimer/4 + 0.25, so the swing starts at 75% of rad -
            // rad2 and reaches zero once _settleTimer hits 3.
            var distance = Mathf.Lerp(rad - rad2, 0, filterTimer/2f + .25f);

            rotateRoot.rotation = Quaternion.Euler(0, 0, distance);
        }


        /// <summary>
        /// The ad reward path: it locks the spin button and marks the level as both skipped and
        /// spun. Unlike a spin, it does not show the Win screen.
        /// </summary>
        public void OnReward()
        {

            var coroutine = UIManager.Delay(2f, () =>
            {
                UIManager.OnSwitchScreen?.Invoke(ScreenType.Finish);
            });

            StartCoroutine(coroutine);

            spinButton.interactable = false;

            CurrentLevel.Skipped = true;
            CurrentLevel.IsSpined = true;
        }

        /// <summary>
        /// Like OnReward but leaves Skipped untouched; it runs either straight away or when the
        /// reward opener closes.
        /// </summary>
        private void FinishAfterSkip()
        {

            var coroutine = UIManager.Delay(2f, () =>
            {
                UIManager.OnSwitchScreen?.Invoke(ScreenType.Finish);
            });

            StartCoroutine(coroutine);
            CurrentLevel.IsSpined = true;
        }

        // Singleton
        private GameManager GameManager => GameManager.Instance;
        public void OnRewardFailed()
        {
        }

        public void OnRewardSkipped()
        {
            // When currency or an active usage limit is present, the move to Finish waits for the
            // reward opener to close; otherwise it happens at once. An earlier skip's listener goes
            // first, so FinishAfterSkip runs once.
            GetComponent<UIRewardOpener>().OnClose.RemoveListener(FinishAfterSkip);
            // && binds tighter than ||, so this reads: soft currency above 0, or all three usage
            // limit conditions together.
            if(EconomyManager.Instance.SoftCurrency > 0 || GameManager.IsSixMonthLimitPassed && GameManager.CurrentLimitValue > 0 && GameManager.UsageLimitFeature)
                GetComponent<UIRewardOpener>().OnClose.AddListener(FinishAfterSkip);
            else
                FinishAfterSkip();
        }

        /// <summary>
        /// A fixed reward key that this object reports to the ad system.
        /// </summary>
        public string GetRewardName()
        {
            return "skip_spined_price";
        }

        /// <summary>
        /// The amount comes from the current level, not from the wheel.
        /// </summary>
        public float GetRewardAmount()
        {
            return CurrentLevel.GetRewardAmount();
        }
    }
}
