/*
 * Asset that stores a single level number; CosmeticManager sorts costumes and accessories by it
 * and compares it with the player's level.
 */
using UnityEngine;

namespace _Game.Scripts.InGame.Data
{
    [CreateAssetMenu(menuName = "ScriptableObject/LevelNumberDataForScenes", fileName = "LevelNumberDataForScenes")]
    public class LevelNumberDataForScenes : ScriptableObject
    {
        [SerializeField] private int levelNumber;
        public int LevelNumber { get => levelNumber; set => levelNumber = value; }
    }
}
