using UnityEngine;

namespace IOGame.IOCosmetic
{
    /// <summary>
    /// A costume that brings its own animator controller.
    /// </summary>
    public class IOSpecialCostume : IOCostume
    {
        [SerializeField] private RuntimeAnimatorController costumeAnimatorController;

        public RuntimeAnimatorController CostumeAnimatorController => costumeAnimatorController;
    }
}
