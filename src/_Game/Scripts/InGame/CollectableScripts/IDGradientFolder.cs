using System.Collections.Generic;
using _Game.Scripts.InGame.Data;

namespace _Game.Scripts.InGame.CollectableScripts
{
    /// <summary>
    /// The gradients the worn costume gives collectables: the default ones and the negative ones.
    /// </summary>
    public static class IDGradientFolder
    {
        public static List<GradientData> DefaultGradients { get; private set; } = new List<GradientData>();
        public static List<GradientData> NegativeGradients { get; private set; } = new List<GradientData>();

        public static void Update(List<GradientData> gradients, bool isDefault)
        {
            if (isDefault) DefaultGradients = gradients;
            else NegativeGradients = gradients;
        }
    }
}
