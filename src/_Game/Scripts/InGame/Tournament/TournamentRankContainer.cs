using System.Collections.Generic;
using IxneNia.Scripts.Helpers;
using DG.Tweening;
using IOGame;
using TMPro;
using UnityEngine;

namespace _Game.Scripts.InGame.Tournament
{
    public class TournamentRankContainer : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI nameText;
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
            
        }

        public void UpdatePosition(int index, int playerIndex = 0)
        {
           
        }

        private void UpdatePositionForPlayer(int index)
        {
            
        }

        private void UpdatePositionForEnemy(int index, int playerIndex)
        {
      
        }

        private void GoToBoardPosition(RectTransform target)
        {
            
        }

        public void DestroyRankContainer()
        {
           
        }
    }   
}
