/*
 * Drives one ranking row: its label, its colour, and a short tween that moves it onto one of the
 * board's row anchors. The board calls Initialize once with the shared anchor list, then calls
 * UpdatePosition on every reorder with the row's rank and the player's rank. The player's row is
 * always placed and is clamped to the last anchor. An enemy row hides when its rank runs past the
 * anchors or when the player holds the last anchor. A new move kills the row's previous tween
 * first.
 */
using System.Collections.Generic;
using _IxneNia.Scripts.Helpers;
using DG.Tweening;
using IOGame;
using TMPro;
using UnityEngine;

namespace _Game.Scripts.InGame.Tournament
{
    public class TournamentRankContainer : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI nameText;
        /// <summary>
        /// Indexed by rank, and ranks past the end reuse the last colour.
        /// </summary>
        [SerializeField] private List<Color> rankColorList;

        private const string PlayerText = "YOU ";
        
        private const string Seperator = ". ";
        
        private List<RectTransform> _boardRankTransformList;
        private int _index;
        private Tween _positionTween;
        private RectTransform _myRectTransform;
        private NumberedCharacter _numberedCharacter;
        private bool _isPlayer;
    
        public void Initialize(int index, List<RectTransform> boardRankTransformList,NumberedCharacter numberedCharacter, bool isPlayer = false)
        {
            _boardRankTransformList = boardRankTransformList;
            _numberedCharacter = numberedCharacter;
            _isPlayer = isPlayer;
            _myRectTransform = (RectTransform)transform;
            UpdatePosition(index);
        }

        /// <summary>
        /// Shows the rank, name and number; the board has one place per row, and when the player
        /// ranks below the last row it takes that row.
        /// </summary>
        public void UpdatePosition(int index, int playerIndex = 0)
        {
            _index = index;
            // For rank index 2 and Number 40, an enemy whose NameText is Ace reads "3. Ace 40",
            // and the player reads "3. YOU 40".
            nameText.text = (index + 1) + Seperator + (_isPlayer ? PlayerText : _numberedCharacter.NameText + " ") + _numberedCharacter.Number;
            // With four colours, rank index 5 gives Min(5, 3) = 3, which is the fourth colour.
            nameText.color = rankColorList[Mathf.Min(index, rankColorList.Count - 1)];
            if (_isPlayer) UpdatePositionForPlayer(index);
            else UpdatePositionForEnemy(index, playerIndex);
        }

        private void UpdatePositionForPlayer(int index)
        {
            // With five anchors, a player at rank index 7 moves to anchor 4, the last row.
            GoToBoardPosition(_boardRankTransformList[Mathf.Min(index, _boardRankTransformList.Count - 1)]);
        }

        private void UpdatePositionForEnemy(int index, int playerIndex)
        {
            var lastRow = _boardRankTransformList.Count - 1;
            // With five anchors, lastRow is 4: ranks 0 to 3 always show, rank 4 shows only when
            // the player index is below 4 (including -1), and rank 5 and beyond hide.
            var shown = index < lastRow || index == lastRow && playerIndex < lastRow;
            gameObject.SetActive(shown);
            if (shown) GoToBoardPosition(_boardRankTransformList[index]);
        }

        private void GoToBoardPosition(RectTransform target)
        {
            // Killing the running tween first keeps two moves from fighting over the position when
            // reorders come quickly.
            _positionTween?.Kill();
            // Moves in world space to the anchor's world position over 0.2 seconds.
            _positionTween = _myRectTransform.DOMove(target.position, 0.2f);
        }

        public void DestroyRankContainer()
        {
            // The tween is killed before Destroy so it stops driving this transform.
            _positionTween?.Kill();
            Destroy(gameObject);
        }
    }   
}
