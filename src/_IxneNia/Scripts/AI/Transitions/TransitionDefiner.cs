/*
 * Serializable editor record of one transition, whose fromState, toState and condition fields are
 * indices into the owning transitions asset's lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace _IxneNia.Scripts.AI.Transitions
{
    [Serializable]
    public class TransitionDefiner
    {
        public string name;
        public bool isToggle;
        public int fromState;
        public int toState;
        public int condition;

        public List<string> conditions;

        public List<string> states;

        /// <summary>
        /// Replaces null lists with empty ones, so code reading Count does not throw.
        /// </summary>
        public void SetStates(List<string> stateNames)
        {
            states ??= new List<string>();
            conditions ??= new List<string>();
        }
        
    }
}
