/*
 * Serializable pairing of a tutorial with the objects it reveals and hides, plus an inspector
 * event raised when it completes.
 */
using System;
using System.Collections.Generic;
using _IxneNia.Scripts.Managers;
using UnityEngine;
using UnityEngine.Events;

namespace _IxneNia.Scripts.IdleTutorialSystem
{
    [Serializable]
    public class IdleTutorialItem
    {
        public IdleTutorial tutorial;
        public List<GameObject> objectsToOpen;
        public List<GameObject> objectsToClose;
        public UnityEvent OnTutorialComplete;

        public void CloseObjectsToOpen()
        {
            // A null reveal list is skipped; otherwise each listed object is deactivated.
            if (objectsToOpen == null) return;
            foreach (var obj in objectsToOpen)
            {
                obj.SetActive(false);
            }
        }

        /// <summary>
        /// Reveals and raises OnTutorialComplete; hiding objectsToClose is done by the manager after this call.
        /// </summary>
        public void TutorialComplete()
        {
            // The reveal objects are activated before the UnityEvent is invoked, so listeners
            // already see them active.
            if (objectsToOpen != null)
                foreach (var obj in objectsToOpen)
                {
                    obj.SetActive(true);
                }
            FireOnTutorialComplete();
        }

        private void FireOnTutorialComplete()
        {
            OnTutorialComplete?.Invoke();
        }
    }
}
