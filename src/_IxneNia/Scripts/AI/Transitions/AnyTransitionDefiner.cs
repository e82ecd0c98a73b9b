/*
 * Serializable any-transition definition: a name, a toggle flag, an integer target state and
 * condition, and string lists of conditions and states.
 */
using System;
using System.Collections.Generic;

namespace _IxneNia.Scripts.AI.Transitions
{
    [Serializable]
    public class AnyTransitionDefiner
    {
        public string name;

        public bool isToggle;

        public int toState;

        public int condition;
        public List<string> conditions;
        public List<string> states;
    }
}
