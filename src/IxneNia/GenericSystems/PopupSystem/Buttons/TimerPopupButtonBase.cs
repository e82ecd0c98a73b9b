using System;
using _Game.Scripts.Managers;
using _IxneNia.GenericSystems.GenericHelpers;
using UnityEngine;

namespace IxneNia.GenericSystems.PopupSystem.Buttons
{
    /// <summary>
    /// Button that counts a duration down on its text with a Chronometer and says when it starts
    /// and ends. The count is global: it runs on the game manager, so it goes on while the button
    /// is hidden.
    /// </summary>
    public abstract class TimerPopupButtonBase : PopupButtonBase
    {
        public new event Action OnFinished;
        public event Action OnGlobalTimerStarted;

        public float InitiallyStartingTime { get; private set; }

        /// <summary>
        /// The running count, for a cooldown popup to follow.
        /// </summary>
        public Chronometer Chronometer => _chronometer;

        private Chronometer _chronometer;
        private Coroutine _timerRoutine;

        public void StartTimer(float duration)
        {
            StopTimer();
            InitiallyStartingTime = duration;
            _chronometer = new Chronometer();
            _chronometer.OnChangeTime += (sender, time) => ChangeButtonText((duration - time).GetTimeAsString());
            _chronometer.OnTickingEnd += (sender, args) =>
            {
                _timerRoutine = null;
                base.OnFinished();
                OnFinished?.Invoke();
            };
            OnGlobalTimerStarted?.Invoke();
            _timerRoutine = GameManager.Instance.StartCoroutine(_chronometer.StartTicking(duration));
        }

        /// <summary>
        /// Stops the count without raising OnFinished.
        /// </summary>
        public void StopTimer()
        {
            if (_timerRoutine != null) GameManager.Instance.StopCoroutine(_timerRoutine);
            _timerRoutine = null;
        }

        public float GetTimerDuration() => InitiallyStartingTime;

        public float GetTimerOffset() => _chronometer?.CurrentTime ?? 0;
    }
}
