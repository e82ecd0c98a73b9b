using System.Collections.Generic;
using IxneNia.Scripts.SaveSystem;
using _Game.Scripts.SO;
using IxneNia.Scripts.Entities;
using _Game.Scripts.Managers;
using UnityEngine;
using UnityEngine.UI;
using _Game.Scripts.Data;
using _Game.Scripts.InGame.StoreSystem;
using _Game.Scripts.InGame.ManagerSystem;
using IxneNia.Scripts.Helpers;
using MoreMountains.Tools;

namespace _Game.Scripts.InGame.Tournament
{
    public class TournamentUIManager : MonoBehaviour, IMarkerObject
    {
        public bool IsInit { get; private set; }

        [SerializeField] private Button tournamentButton;
        [SerializeField] private TournamentPopUp tournamentPopUp;
        [SerializeField] private bool isTournamentOpen;
        [SerializeField] private bool isFree;
        [SerializeField] private UIManager uiManager;
        [SerializeField] private LevelManager levelManager;
        [SerializeField] private StoreUIManager storeUIManager;
        [SerializeField] private ResourceContainer resourceContainer;

        private ResourceContainer _resourceContainer;
        private bool _enableAutoTournamentPopUp;
        private List<int> _tournamentAutoPopLevelList;

        private LocalDiskSaveManager _inGameSaveManager;

        private bool _enableIo;
        private int _tournamentOpenLevel;

        private int _levelNumber;

        public int InstanceID { get; private set; }

        private void Start()
        {
              
        }

        private void OpenTournamentButton()
        {
            
        }

        private void CloseTournamentButton()
        {
            
        }

        private void OpenTournamentPopUp()
        {
            
        }
    }
}
