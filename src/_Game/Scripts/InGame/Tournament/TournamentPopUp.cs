/*
 * Shows a tournament entry offer with its reward, cost and level label, and starts the "IO" scene
 * through a free button or through money or a rewarded ad. Initialize fills the texts, shows
 * either the free button or the two paid buttons, and then activates the popup, while Start wires
 * the button listeners. Every route into the scene ends in OpenIOGame, which disables the buttons,
 * calculates the score, saves and then loads the scene. The rewarded route passes this object to
 * the ad manager as its IAdReward and goes on only when OnReward is called back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using _Game.GenericSystems.MonetizationSystems.Interfaces;
using _Game.Scripts.Managers;
using IxneNia.GenericSystems.EconomySystem;
using TMPro;

namespace _Game.Scripts.InGame.Tournament
{
    public class TournamentPopUp : MonoBehaviour, IAdReward
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private TextMeshProUGUI rewardText;
        [SerializeField] private TextMeshProUGUI costText;
        [SerializeField] private TextMeshProUGUI levelText;
        [SerializeField] private Button freeOpenButton;
        [SerializeField] private Button rewardedOpenButton;
        [SerializeField] private Button moneyOpenButton;
        
        /// <summary>
        /// Set by Initialize: GetRewardAmount reports the reward, and the money button spends the
        /// cost.
        /// </summary>
        private int _rewardValue;
        private int _costValue;
        private int _currentLevel;
        
        /// <summary>
        /// A free tournament opens with one button; otherwise it costs money or a rewarded ad.
        /// </summary>
        public void Initialize(int rewardValue, int costValue, int tournamentLevel, int currentLevel, bool isFree = false)
        {
            _rewardValue = rewardValue;
            _costValue = costValue;
            _currentLevel = currentLevel;
            rewardText.text = rewardValue.ToString();
            costText.text = costValue.ToString();
            levelText.text = "TOURNAMENT " + tournamentLevel;
            freeOpenButton.gameObject.SetActive(isFree);
            moneyOpenButton.gameObject.SetActive(!isFree);
            rewardedOpenButton.gameObject.SetActive(!isFree);
            // Activation comes last, so the popup appears only after its texts and buttons are
            // set.
            gameObject.SetActive(true);
        }

        private void Start()
        {
            // Unity runs Start once per component, so opening the popup again through Initialize
            // does not add the handlers a second time.
            closeButton.onClick.AddListener(ClosePopUp);
            freeOpenButton.onClick.AddListener(OpenIOGame);
            moneyOpenButton.onClick.AddListener(OpenIOWithMoney);
            rewardedOpenButton.onClick.AddListener(OpenIOWithRewarded);
        }

        private void ClosePopUp()
        {
            gameObject.SetActive(false);
        }

        private void CloseAllButton()
        {
            // Every button is disabled, the close button included, so a second tap cannot spend or
            // save again before the scene changes.
            closeButton.interactable = false;
            freeOpenButton.interactable = false;
            moneyOpenButton.interactable = false;
            rewardedOpenButton.interactable = false;
        }

        /// <summary>
        /// The run's progress is saved before the IO scene replaces the Game scene.
        /// </summary>
        private void OpenIOGame()
        {
            CloseAllButton();
            // The score is calculated before Save, so the save holds it.
            SaveScore();
            Save();
            SceneManager.LoadScene("IO");
        }
        
        /// <summary>
        /// Opens only when the balance covers the cost.
        /// </summary>
        private void OpenIOWithMoney()
        {
            // On a false result nothing else happens: the buttons stay enabled and the popup stays
            // open.
            if (!EconomyManager.Instance.TrySpendSoftCurrency(_costValue)) return;
            OpenIOGame();
        }
        
        private void OpenIOWithRewarded()
        {
            // This only sends the request; the scene opens only if the ad manager later calls
            // OnReward on this object.
            GameManager.Instance.AdManager.RewardAd(this);
        }

        private void Save()
        {
            GameManager.Instance.SaveManager.Save();
        }
        
        private void SaveScore()
        {
            GameManager.Instance.CalculateScoreForSave();
        }

        /// <summary>
        /// A completed ad takes the same path as the free button, while a failed or skipped ad
        /// leaves the popup as it is.
        /// </summary>
        public void OnReward() => OpenIOGame();

        public void OnRewardFailed()
        {
        }

        public void OnRewardSkipped()
        {
        }

        /// <summary>
        /// Name and amount are handed to the ad system through IAdReward, and the amount is the
        /// reward from the last Initialize.
        /// </summary>
        public string GetRewardName() => "Tournament";

        public float GetRewardAmount() => _rewardValue;
    }
}
