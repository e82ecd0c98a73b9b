using UnityEngine;
using UnityEngine.SceneManagement;
using _Game.Scripts.StringData;
using IxneNia.Scripts.Entities;
using UnityEngine.UI;
using _Game.Scripts.Managers;
using TMPro;

namespace _Game.Scripts.InGame.Tournament
{
    public class TournamentPopUp : MonoBehaviour
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private TextMeshProUGUI rewardText;
        [SerializeField] private TextMeshProUGUI costText;
        [SerializeField] private TextMeshProUGUI levelText;
        [SerializeField] private Button freeOpenButton;
        [SerializeField] private Button rewardedOpenButton;
        [SerializeField] private Button moneyOpenButton;
        
        private int _rewardValue;
        private int _costValue;
        private int _currentLevel;
        
        public void Initialize(int rewardValue, int costValue, int tournamentLevel, int currentLevel, bool isFree = false)
        {
            
        }

        private void Start()
        {
            
        }

        private void ClosePopUp()
        {
   
        }

        private void CloseAllButton()
        {
            
        }

        private void OpenIOGame()
        {
            
        }
        
        private void OpenIOWithMoney()
        {
            
        }
        
        private void OpenIOWithRewarded()
        {
            
        }

        private void Save()
        {
            
        }
        
        private void SaveScore()
        {
            
        }
    }
}
