/*
 * Counts time from zero up to a target inside a coroutine that the owner runs. StartTicking resets
 * the state and returns the routine. Each unpaused frame measures Time.time since the start and
 * raises OnChangeTime. Paused frames shift the start forward instead. When the target is reached,
 * CurrentTime is clamped to it, a final change is raised and OnTickingEnd follows. GetMappedTime
 * rescales the progress into any range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace _IxneNia.GenericSystems.GenericHelpers
{
    public class Chronometer
    {
        #region Actions
        public event EventHandler<float> OnChangeTime;
        public event EventHandler OnTickingStart;
        public event EventHandler OnTickingEnd;
        #endregion

        #region Properties
        public float CurrentTime { get; private set; }
        public float TargetTime { get; private set; }
        public float TickRate { get; private set; }
        public bool IsPaused { get; private set; }

        #endregion

        #region PrivateProperties
        /// <summary>
        /// Time.time when ticking began, pushed forward by each paused frame so that CurrentTime
        /// counts only unpaused time.
        /// </summary>
        private float startTime;
        #endregion

        #region Pausing
        public void Pause(bool status) => IsPaused = status;
        #endregion

        #region Coroutine
        /// <summary>
        /// Counts from zero to targetTime; the owner runs the returned routine with StartCoroutine.
        /// </summary>
        public IEnumerator StartTicking(float targetTime)
        {
            TargetTime = targetTime;
            CurrentTime = 0;
            // The iterator body does not run until the enumerator is first stepped, so startTime
            // and OnTickingStart are set when the coroutine starts, not at this call.
            return Ticking();
        }

        private IEnumerator Ticking()
        {
            startTime = Time.time;
            OnTickingStart?.Invoke(this, null);
            // A target of zero or less skips the loop and goes straight to the final change and
            // end events.
            while (CurrentTime < TargetTime)
            {
                if (!IsPaused)
                {
                    CurrentTime = Time.time - startTime;
                    // Breaking here skips the per-frame event, so the target value is reported
                    // only once, after the loop.
                    if (CurrentTime >= TargetTime)
                    {
                        break;
                    }

                    FireChangeTime(CurrentTime);
                }
                else
                {
                    // A paused frame moves the start on, so the paused span is not counted.
                    startTime += Time.deltaTime;
                }

                yield return null;
            }

            // This clamps frame overshoot: with a target of 3, a frame at 3.02 still reports
            // exactly 3.
            CurrentTime = TargetTime;
            FireChangeTime(TargetTime);
            OnTickingEnd?.Invoke(this, null);
        }
        #endregion

        #region MappedTime
        public double GetMappedTime(double min, double max) => Map(CurrentTime, 0, TargetTime, min, max);
        #endregion

        #region MathHelpers
        /// <summary>
        /// Linear rescale. CurrentTime 1.5 of TargetTime 3, mapped to the range 0 to 100, gives 50.
        /// </summary>
        private double Map(double x, double inMin, double inMax, double outMin, double outMax) => (x - inMin) * (outMax - outMin) / (inMax - inMin) + outMin;
        #endregion

        #region Events
        private void FireChangeTime(float e) => OnChangeTime?.Invoke(this, e);
        #endregion
    }
}
