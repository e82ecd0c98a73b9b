using IxneNia.Scripts.Interfaces;
using UnityEngine;

namespace IxneNia.Scripts
{
    /// <summary>
    /// Base for level objects. All hooks are empty virtuals, so a subclass overrides only what it
    /// needs.
    /// </summary>
    public abstract class LevelMono : MonoBehaviour, IInitializable
    {
        public virtual void Initialize()
        {
        }

        public virtual void FireLevelWinCase()
        {
        }

        public virtual void FireLevelFailCase()
        {
        }
    }
}
