/*
 * Holds fixed Inspector values for one part (its index, maximum and step amount) and forwards them
 * to ProgressManager. Its increase and finish hooks do nothing.
 */
using System;
using _Game.GenericSystems.ProgressSystem;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace _Game.GenericSystems.ProgressSystem
{
    public class TestProgress : MonoBehaviour, IPartialProgress, IProgress
    {
        [SerializeField] private float progressValue;
        [SerializeField] private float maxProgressValue;
        [SerializeField] private int progressPart;

        void Update()
        {
        }

        public int GetProgressPart()
        {
            return progressPart;
        }

        public void SetProgressPart(ProgressManager manager)
        {
            // Starts this part on the manager with its own maximum, which resets the bar to zero.
            manager.SetProgressPart(progressPart, maxProgressValue);
        }

        public float GetMaxProgressValue()
        {
            return maxProgressValue;
        }

        public float GetProgressValue()
        {
            return progressValue;
        }

        public void OnProgressIncreased()
        {
        }

        public void OnProgressFinished()
        {
        }

        public void IncreaseProgress(ProgressManager manager)
        {
            // Each call adds the same fixed progressValue; a value of 10 or more also shows a
            // motivation text.
            manager.IncreaseProgress(progressValue);
        }

        public void ResetAll(ProgressManager manager)
        {
            manager.ResetAll();
        }
    }
}
