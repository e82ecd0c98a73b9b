/*
 * Asset that maps each SpecialPower to its description text, exposed read-only; CosmeticManager
 * loads it from Resources and gives the map to every costume clone.
 */
using Marker.Variable;
using UnityEngine;

namespace _Game.Scripts.InGame.CosmeticSpecialPower
{
    [CreateAssetMenu(fileName = "SpecialPowerDescription", menuName = "ScriptableObject/SpecialPowerDescription")]
    public class SpecialPowerDescription : ScriptableObject
    {
        [SerializeField] private SerializedDictionary<SpecialPower, string> descriptionDict;

        public SerializedDictionary<SpecialPower, string> DescriptionDict => descriptionDict;
    }
}
