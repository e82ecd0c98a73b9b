/*
 * Serializable pairing of a coin type with the sprite assigned to it; CoinType lists three named
 * kinds plus Custom.
 */
using System;
using UnityEngine;

namespace IxneNia.GenericSystems.CoinSpawner
{
    [Serializable]
    public class CoinProfile
    {
        public CoinType coinType;
        
        public Sprite coinSprite;
    }
    
    public enum CoinType
    {
        StarCoin,
        
        BlueDiamond,
        
        Dollar,
        
        Custom
    }
}
