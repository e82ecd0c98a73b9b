using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxneNia.Scripts.AI
{
    public abstract class BaseState : ScriptableObject
    {
        public bool hasEnterMethod;
        public bool hasExitMethod;
        public bool hasTickMethod;
        /// <summary>
        /// The index fields are not read by the shown code; the names bound at runtime come from
        /// the controller.
        /// </summary>
        public int enterMethod = 0;
        public int exitMethod = 0;
        public int tickMethod = 0;
        public List<string> methodNames= new List<string>();
        /// <summary>
        /// These are public fields, not events, so any caller can replace or clear the handler
        /// list, not just add to it.
        /// </summary>
        public EventHandler EnterEvent;
        public EventHandler ExitEvent;
        public EventHandler TickEvent;
        [HideInInspector] public string currentEnterName;
        [HideInInspector] public string currentExitName;
        [HideInInspector] public string currentTickName;

        /// <summary>
        /// All three hooks do nothing when no handler was bound.
        /// </summary>
        public virtual void OnEnter()
        {
            EnterEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnExit()
        {
            ExitEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Tick()
        {
            TickEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
