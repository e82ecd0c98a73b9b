using System;

namespace _Game.Scripts.InGame.Data
{
    /// <summary>
    /// An animator layer and the weight it is set to.
    /// </summary>
    [Serializable]
    public class AnimationLayerData
    {
        public int layer;
        public float weight;
    }
}
