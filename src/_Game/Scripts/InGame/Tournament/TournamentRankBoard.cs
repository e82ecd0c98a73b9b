/*
 * Keeps a live ranking of the characters in an IO match, with one instantiated row per character,
 * ordered by each character's Number. Init creates the row dictionary and subscribes to game-state
 * changes. The first change to InGame fills the board from the manager's characters, records the
 * player, and then reorders everything. A character's number change reorders the board, and its
 * death removes its row, reorders, and may emit level-finished. Init must run before any state
 * change, because every handler uses the dictionary it creates.
 */
using System.Collections.Generic;
using System.Linq;
using IOGame;
using UnityEngine;
using _Game.Scripts.InGame.ManagerSystem;
using _Game.Scripts.Data;
using _IxneNia.Scripts.Helpers;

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
        /// <summary>
        /// Stops the board from being filled twice if InGame is reported more than once.
        /// </summary>
        private bool _gameStarted;

        public void Init(ResourceContainer resourceContainer)
        {
            _numberedCharacterDict = new Dictionary<NumberedCharacter, TournamentRankContainer>();
            IOGameManager.Instance.OnStateUpdated += OnGameStarted;
            IsInit = true;
        }

        /// <summary>
        /// The board lists every character once the match begins.
        /// </summary>
        private void OnGameStarted(IOGameState obj)
        {
            if (obj != IOGameState.InGame || _gameStarted) return;
            _gameStarted = true;
            // ToList copies the values first, so the loop walks a snapshot of the manager's
            // collection.
            foreach (var character in IOGameManager.Instance.Characters.Values.ToList())
            {
                if (character.IsPlayer) PlayerAdded(character);
                else FireOnEnemyAdded(character);
            }
            // The handler ignores its argument; this call only orders the freshly added rows.
            FireOnCharacterLevelChanged(0);
        }

        private void FireOnEnemyRemoved(NumberedCharacter character)
        {
            // The character must already have a row, because the indexer throws for a missing key.
            _numberedCharacterDict[character].DestroyRankContainer();
            _numberedCharacterDict.Remove(character);
            FireOnCharacterLevelChanged(character.InstanceID);
        }

        private void FireOnEnemyAdded(NumberedCharacter character)
        {
            var container = Instantiate(containerBlueprint, parent);
            _numberedCharacterDict[character] = container;
            // The first index is the count minus one, so the third character added starts at 2
            // until the reorder moves it. The player flag compares against _ioPlayer, so
            // PlayerAdded sets that field before calling here.
            container.Initialize(_numberedCharacterDict.Count - 1, rankBoardList, character, character == _ioPlayer);
            character.OnNumberLevelChanged += FireOnCharacterLevelChanged;
            character.OnDie += CheckPlayerWin;
        }

        private void PlayerAdded(NumberedCharacter character)
        {
            // The cast throws if a character flagged IsPlayer is not an IOPlayer.
            _ioPlayer = (IOPlayer)character;
            FireOnEnemyAdded(character);
        }

        /// <summary>
        /// Any number change reorders the whole board, biggest number first.
        /// </summary>
        private void FireOnCharacterLevelChanged(int obj)
        {
            var ordered = GetOrderedListCharacter();
            // Enemy rows need the player's rank to decide about the last board row. Once the
            // player's row is gone, FindIndex returns -1.
            var playerIndex = GetPlayerIndex();
            for (var i = 0; i < ordered.Count; i++) ordered[i].Value.UpdatePosition(i, playerIndex);
        }

        /// <summary>
        /// The dead leave the board; the player wins when it stands alone.
        /// </summary>
        private void CheckPlayerWin(NumberedCharacter character)
        {
            // The row is removed first, so the count below counts survivors. With the player and
            // one enemy left, that enemy's death leaves a count of 1 holding the player.
            FireOnEnemyRemoved(character);
            // The player's own death never emits here, even when a single row remains.
            if (character != _ioPlayer && _numberedCharacterDict.Count == 1 && _numberedCharacterDict.ContainsKey(_ioPlayer))
                EventManager.Emit(InGameEventType.OnLevelFinished.ToString());
        }

        private List<KeyValuePair<NumberedCharacter,TournamentRankContainer>> GetOrderedListCharacter()
        {
            // OrderByDescending is stable, so characters with equal numbers keep the dictionary's
            // enumeration order.
            return _numberedCharacterDict.OrderByDescending(pair => pair.Key.Number).ToList();
        }

        private int GetPlayerIndex()
        {
            return GetOrderedListCharacter().FindIndex(pair => pair.Key == _ioPlayer);
        }
    }
}
