/*
 * Manager contract where Init receives a ResourceContainer and IsInit exposes the initialized
 * state.
 */
using _Game.Scripts.Data;
using UnityEngine;

namespace _Game.Scripts.InGame.ManagerSystem
{
    public interface IManager
    {
        public void Init(ResourceContainer resourceContainer);
        public bool IsInit { get; }
    }
}
