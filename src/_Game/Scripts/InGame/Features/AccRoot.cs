using System.Collections.Generic;
using _Game.Scripts.InGame.Data;
using UnityEngine;

namespace _Game.Scripts.InGame.Features
{
    /// <summary>
    /// Holds the serialized animation layer list for other code to read.
    /// </summary>
    public class AccRoot : MonoBehaviour
    {
        [SerializeField] private List<AnimationLayerData> allLayers;
        public List<AnimationLayerData> AllLayers => allLayers;

        /// <summary>
        /// The accessory worn on this root takes the root's layer weights.
        /// </summary>
        public void SetAccRoot(AccessoryBase accessory)
        {
            foreach (AnimationLayerData layer in allLayers) accessory.AccAnimator.SetLayerWeight(layer.layer, layer.weight);
        }
    }
}
