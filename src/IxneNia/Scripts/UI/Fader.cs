/*
 * Drives a full-screen fade. The coroutine ramps the alpha of the GameManager's fader canvas group
 * from 0 to 1, holds, ramps back to 0, then raises FadeOutAction. Fade runs it on this component
 * and FadeInOut runs it on the GameManager's fader, but either way it uses this instance's
 * durations and raises this instance's event. Awake starts a fade by itself on a level restart or
 * while the current level index is 1 or lower.
 */
using System;
using System.Collections;
using _Game.Scripts.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace IxneNia.Scripts.UI
{
    public class Fader : MonoBehaviour
    {
        #region References

        [SerializeField]
        private float fadeInDuration;

        [SerializeField]
        private float waitDuration;

        [SerializeField]
        private float fadeOutDuration;

        public float FadeInDuration => fadeInDuration;
        public float WaitDuration => waitDuration;
        public float FadeOutDuration => fadeOutDuration;

        /// <summary>
        /// Raised when a fade has come back out to clear.
        /// </summary>
        public event EventHandler FadeOutAction;

        private Image _fadeImg;
        private CanvasGroup _canvasGroup;
        private AnimationCurve _fadeCurve;
        private bool _isFadeIn;
        private bool _isFading;

        #endregion

        #region Methods

        private void Awake()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
            _fadeImg = GetComponent<Image>();

            // GameManager.Instance must already exist when this Awake runs.
            if (GameManager.Instance.IsLevelRestart || GameManager.Instance.CurrentLevelIndex <= 1)
            {
                Fade();
            }
        }
        
        public void Fade()
        {
            StartCoroutine(DoFadeInOut());
        }

        public void FadeInOut()
        {
            GameManager.Instance.fader.StartCoroutine(DoFadeInOut());
        }

        private IEnumerator DoFadeInOut()
        {
            var mainCanvasGroup = GameManager.Instance.fader._canvasGroup;

            // The timer counts down: with a 0.5 s fade-in, after 0.25 s time is 0.25 and alpha is
            // 1 - 0.5 = 0.5. A zero duration skips the loop, and the line after it snaps alpha to
            // 1.
            var time = fadeInDuration;
            while (time > 0)
            {
                time -= Time.deltaTime;
                mainCanvasGroup.alpha = 1 - (time / fadeInDuration);
                yield return null;
            }

            mainCanvasGroup.alpha = 1;

            time = waitDuration;
            while (time > 0)
            {
                time -= Time.deltaTime;
                yield return null;
            }

            time = fadeOutDuration;
            while (time > 0)
            {
                time -= Time.deltaTime;
                mainCanvasGroup.alpha = time / fadeOutDuration;
                yield return null;
            }

            // The last frame can take time below zero, so alpha is forced to exactly 0 before
            // listeners are told the fade has ended.
            mainCanvasGroup.alpha = 0;
            FadeOutAction?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Lerps this fader's own alpha from start to end over about one second, since t grows by
        /// deltaTime and is clamped at 1. Input on the image is blocked from the start of a fade-in
        /// and released only after a fade-out ends.
        /// </summary>
        private IEnumerator DoFade(float start, float end, bool isFadeIn)
        {
            _canvasGroup.alpha = start;

            if (isFadeIn) _fadeImg.raycastTarget = true;

            float t = 0;
            _fadeCurve ??= new AnimationCurve(new Keyframe[]
            {
                new Keyframe(0, 0),
                new Keyframe(1, 1),
            });

            while (t < 1)
            {
                _canvasGroup.alpha = Mathf.Lerp(start, end, t);

                t += Time.deltaTime;
                t = Mathf.Clamp(t, 0, 1);
                yield return null;
            }

            _canvasGroup.alpha = end;

            if (isFadeIn == false) _fadeImg.raycastTarget = false;

            _isFading = false;
        }

        #endregion

    }
}
