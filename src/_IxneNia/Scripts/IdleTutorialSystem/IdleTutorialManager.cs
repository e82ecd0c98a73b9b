/*
 * Hides every object that any tutorial will reveal, then initializes each assigned tutorial and
 * subscribes to its completion event. When a tutorial completes, the handler finds its item,
 * reveals that item's objects and fires its event, hides its objectsToClose, then unsubscribes so
 * a later completion of the same tutorial is ignored.
 */
using System.Collections.Generic;
using System.Linq;
using _IxneNia.Scripts.Extensions;
using _IxneNia.Scripts.Interfaces;
using _IxneNia.Scripts.IdleTutorialSystem;
using _IxneNia.Scripts.Managers;
using UnityEngine;
using UnityEngine.Serialization;

namespace _IxneNia.Scripts.IdleTutorialSystem
{
    public class IdleTutorialManager : MonoBehaviour, IInitializable
    {
        [SerializeField] private List<IdleTutorialItem> tutorialItemList;
        private readonly Dictionary<IdleTutorial, IdleTutorialItem> _tutorialItemDict;

        public void Initialize()
        {
            // Hiding comes first, so tutorials run Init with all of their reveal objects already
            // inactive.
            CloseAllObject();
            InitializeTutorialItemDict();
        }

        private void InitializeTutorialItemDict()
        {
            // Items without a tutorial are skipped, but their reveal objects were still hidden by
            // CloseAllObject.
            foreach (var item in tutorialItemList.Where(item => item.tutorial != null))
            {
                item.tutorial.Init();
                item.tutorial.OnTutorialComplete += TutorialMonoOnTutorialComplete;
            }
        }
        
        private void TutorialMonoOnTutorialComplete(object sender, IdleTutorial e)
        {
            // The match is by reference; if two items share a tutorial, only the first one is
            // completed.
            var tutorialItem = tutorialItemList.FirstOrDefault(item => item.tutorial == e);
            if (tutorialItem is null) return;
            tutorialItem.TutorialComplete();
            if (tutorialItem.objectsToClose != null)
            {
                tutorialItem.objectsToClose.ForEach(obj => obj.gameObject.SetActive(false));
            }
            // Unsubscribing here means each tutorial's completion is handled once.
            e.OnTutorialComplete -= TutorialMonoOnTutorialComplete;
        }
        
        private void CloseAllObject()
        {
            // Items with a null reveal list are skipped; an object listed by several items is
            // simply deactivated more than once.
            var allObjectsWillNotOpen = new List<GameObject>();
            foreach (var tutorialItem in tutorialItemList)
            {
                if (tutorialItem.objectsToOpen == null) continue;
                allObjectsWillNotOpen.AddRange(tutorialItem.objectsToOpen);
            }

            allObjectsWillNotOpen.ForEach(x =>
            {
                x.SetActive(false);
            }); 
        }
    }
}
