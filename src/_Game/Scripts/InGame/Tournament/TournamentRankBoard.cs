using System.Collections.Generic;
using IOGame;
using UnityEngine;
using _Game.Scripts.InGame.ManagerSystem;
using _Game.Scripts.Data;
using IxneNia.Scripts.Helpers;

namespace _Game.Scripts.InGame.Tournament
{
    public class TournamentRankBoard : MonoBehaviour, IManager, IMarkerObject
    {
        public bool IsInit { get; private set; }
        public int InstanceID { get; private set; }

        [SerializeField] private List<RectTransform> rankBoardList;
        [SerializeField] private Transform parent;
        [SerializeField] private TournamentRankContainer containerBlueprint;

        private IOPlayer _ioPlayer;
        private Dictionary<NumberedCharacter, TournamentRankContainer> _numberedCharacterDict;
        private bool _gameStarted;

        public void Init(ResourceContainer resourceContainer)
        {
             
        }

        private void OnGameStared(IOGameState obj)
        {
            
        }

        private void FireOnEnemyRemoved(NumberedCharacter character)
        {
            
        }

        private void FireOnEnemyAdded(NumberedCharacter character)
        {
            
        }

        private void PlayerAdded(NumberedCharacter character)
        {
            
        }

        private void FireOnCharacterLevelChanged(int obj)
        {
            
        }

        private void CheckPlayerWin(NumberedCharacter character)
        {
            
        }

        private List<KeyValuePair<NumberedCharacter,TournamentRankContainer>> GetOrderedListCharacter()
        {
            return null;
        }

        private int GetPlayerIndex()
        {
            return 0;
        }
    }
}
