/*
 * Base component for a tutorial step: subclasses override Init and call TutorialComplete, which
 * raises OnTutorialComplete with the tutorial itself as both sender and argument.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace _IxneNia.Scripts.IdleTutorialSystem
{
    public class IdleTutorial:MonoBehaviour
    {
        private bool _isPurchased;
        public event EventHandler<IdleTutorial> OnTutorialComplete;
        
        public virtual void Init()
        {
        }

        protected virtual void TutorialComplete()
        {
            FireOnTutorialComplete();
        }

        protected virtual void FireOnTutorialComplete()
        {
            OnTutorialComplete?.Invoke(this, this);
        }
      
    }
}
