/*
 * Decides at Start whether the menu shows the tournament button. On a tap, it fills and opens the
 * tournament popup with the current IO level's reward and cost. Start reads the level number and
 * lets remote config replace the inspector's open and free flags. It also reads the opening level
 * from remote config, falling back to a default key. The popup receives the free flag as resolved
 * at Start.
 */
using System.Collections.Generic;
using _Game.Keys;
using _Game.Scripts.Managers;
using IxneNia.Scripts;
using UnityEngine;
using UnityEngine.UI;
using _Game.Scripts.Data;
using _Game.Scripts.InGame.StoreSystem;
using _Game.Scripts.InGame.ManagerSystem;
using _IxneNia.Scripts.Helpers;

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

        /// <summary>
        /// Copied from the serialized field in Start, and OpenTournamentPopUp reads this copy.
        /// </summary>
        private ResourceContainer _resourceContainer;
        private bool _enableAutoTournamentPopUp;
        private List<int> _tournamentAutoPopLevelList;

        private LocalDiskSaveManager _inGameSaveManager;

        private bool _enableIo;
        private int _tournamentOpenLevel;

        private int _levelNumber;

        public int InstanceID { get; private set; }

        /// <summary>
        /// The button shows from the tournament's opening level on while the tournament is open;
        /// remote values override the scene's.
        /// </summary>
        private void Start()
        {
            _resourceContainer = resourceContainer;
            // Read once here, so both the button check and the popup use the level as it was at
            // Start.
            _levelNumber = levelManager.LevelNumber;
            // The inspector values are passed as defaults to the remote lookups.
            isTournamentOpen = PublisherExtension.GetRemoteBool(RemoteKeys.EnableTournament, isTournamentOpen);
            isFree = PublisherExtension.GetRemoteBool(RemoteKeys.EnableTournamentIsFree, isFree);
            _tournamentOpenLevel = PublisherExtension.GetRemoteInt(RemoteKeys.TournamentOpenLevel, DefaultValueKeys.TournamentOpenLevel);
            tournamentButton.onClick.AddListener(OpenTournamentPopUp);
            // With the tournament open and opening level 10, level 9 hides the button and level 10
            // shows it.
            if (isTournamentOpen && _levelNumber >= _tournamentOpenLevel) OpenTournamentButton();
            else CloseTournamentButton();
            IsInit = true;
        }

        private void OpenTournamentButton()
        {
            tournamentButton.gameObject.SetActive(true);
        }

        private void CloseTournamentButton()
        {
            tournamentButton.gameObject.SetActive(false);
        }

        private void OpenTournamentPopUp()
        {
            var levelData = _resourceContainer.GetCurrentIOLevelData();
            // The popup's label uses the scene level number, while _levelNumber is passed as its
            // current-level argument.
            tournamentPopUp.Initialize(levelData.Reward, levelData.Cost, _resourceContainer.GetLevelNumberForScenes(), _levelNumber, isFree);
        }
    }
}
