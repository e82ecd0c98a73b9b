/*
 * Gives a cooldown target's display name, sprite and duration as an integer.
 */
using UnityEngine;

namespace _IxneNia.GenericSystems.PopupSystem.Interfaces
{
    public interface ICooldownTarget
    {
        string GetName();
        Sprite GetSprite();
        int GetDuration();
    }
}
