/*
 * ScriptableObject asset, created from the editor's asset menu, that stores a serialized list of
 * leader name strings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Game.GenericSystems.Leaderboard
{
    [CreateAssetMenu(fileName = "LeaderNamesSO", menuName = "ScriptableObjects/GenericSystems/LeaderNamesSO")]
    public class LeaderNamesSO : ScriptableObject
    {
        public List<string> leaderNames;

        private string _leaderNamesPath = null;

        public void GetLeaderNames()
        {
        }
    }
}
