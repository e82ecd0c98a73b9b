using System;

namespace _IxneNia.Scripts.AI.Data
{
    [Serializable]
    public class VisualTransition
    {
        public BaseState To;
        /// <summary>
        /// Unity does not serialize delegates, so Condition has to be assigned in code.
        /// </summary>
        public Func<bool> Condition;
    }
}
