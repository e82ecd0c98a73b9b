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
        /// The index fields are not read anywhere; the names bound at runtime come from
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
        /// True between the state's enter and its exit; a skipped exit leaves it active.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// All three hooks do nothing when no handler was bound.
        /// </summary>
        public virtual void OnEnter()
        {
            IsActive = true;
            EnterEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnExit()
        {
            IsActive = false;
            ExitEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Tick()
        {
            TickEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called on a state when the transitions make their own copy of it; states that bind
        /// their own handlers override it.
        /// </summary>
        public virtual void Bind()
        {
        }
    }
}
