/*
 * Abstract ScriptableObject whose subclasses each supply a key string from
 * SetAndGetLocalRemoteKey.
 */
using UnityEngine;

namespace _Game.Scripts.InGame.Cosmetic.Data
{
    public abstract class CosmeticContainer : ScriptableObject
    {
        public abstract string SetAndGetLocalRemoteKey();
    }
}
