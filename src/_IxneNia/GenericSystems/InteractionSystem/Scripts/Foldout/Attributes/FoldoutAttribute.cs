/*
 * A Unity property attribute that carries a foldout group name and a fold-everything flag.
 */
using UnityEngine;

namespace _IxneNia.GenericSystems.InteractionSystem.Scripts.Foldout.Attributes
{
    public class FoldoutAttribute : PropertyAttribute
    {
        public string name;
        public bool foldEverything;
    }
}
