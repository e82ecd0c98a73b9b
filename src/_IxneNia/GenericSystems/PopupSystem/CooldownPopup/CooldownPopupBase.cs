/*
 * Shows a countdown for a cooldown target, driven by a Chronometer's events. SetCard subscribes
 * the handlers, records which chronometer is current and resets the counter colour.
 * ChangeCounterText turns elapsed time into time left and shows only its largest unit.
 * OnCounterEnd turns the counter red and shakes the popup, then starts EndRoutine, which squashes
 * the popup and drops it below the screen. Chronometers shown earlier stay subscribed, so every
 * handler ignores senders other than the current one.
 */
using System;
using System.Collections;
using _IxneNia.GenericSystems.GenericHelpers;
using _IxneNia.GenericSystems.PopupSystem.Core;
using _IxneNia.GenericSystems.PopupSystem.Interfaces;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace _IxneNia.GenericSystems.PopupSystem.CooldownPopup
{
    public class CooldownPopupBase : PopupBase
    {
        [SerializeField] private TextMeshProUGUI counterTextField;
        [SerializeField] private TextMeshProUGUI cooldownName;
        [SerializeField] private Image cooldownImage;

        [SerializeField] private AnimationCurve closeCurveX;
        [SerializeField] private AnimationCurve closeCurveY;
        [SerializeField] private AnimationCurve closeCurveZ;

        public ICooldownTarget CurrentCooldownTarget { get; private set; }
        
        private Chronometer _currentChronometer;
        /// <summary>
        /// Stays null until the first SetCard, then holds the counter colour from that moment for
        /// every later reuse.
        /// </summary>
        private Color? _counterColor;
        
        /// <summary>
        /// The handlers are removed before being added again to avoid duplicates when the popup is
        /// reused with the same chronometer; a chronometer shown earlier still calls them, so the
        /// handlers filter by sender.
        /// </summary>
        public void SetCard(ICooldownTarget target, Chronometer chronometer)
        {
            chronometer.OnTickingStart -= OnCounterStart;
            chronometer.OnChangeTime -= ChangeCounterText;
            chronometer.OnTickingEnd -= OnCounterEnd;

            chronometer.OnTickingStart += OnCounterStart;
            chronometer.OnChangeTime += ChangeCounterText;
            chronometer.OnTickingEnd += OnCounterEnd;

            CurrentCooldownTarget = target;
            cooldownName.text = target.GetName();
            cooldownImage.sprite = target.GetSprite();
            _currentChronometer = chronometer;
            // A reused popup starts in the counter's first colour, not the last run's blue or red.
            _counterColor ??= counterTextField.color;
            counterTextField.color = _counterColor.Value;
        }
        
        /// <summary>
        /// Example with TargetTime 400 and 30 s gone: 370 s left gives hours 0, minutes 6 and
        /// seconds 10, so the colour is kept and the text is "6". With 250 s left, minutes is 4, so
        /// the text turns blue and shows "4".
        /// </summary>
        public void ChangeCounterText(object sender, float targetDuration)
        {
            if (_currentChronometer != (Chronometer)sender) return;

            // The chronometer reports the time gone; the counter shows the time left.
            targetDuration = _currentChronometer.TargetTime - targetDuration;
            targetDuration = Mathf.Max(0, targetDuration);

            // The int casts truncate, so hours and minutes are whole numbers even though they are
            // stored as floats.
            float   hours   = (int)(targetDuration / 3600);
            float   minutes = (int)(targetDuration / 60 - hours * 60);
            // Seconds keeps its fraction. It is truncated only when shown, so 9.8 s displays as
            // "9".
            float   seconds = targetDuration - minutes * 60 - hours * 3600;
            
            // Gerçekten 5 dakika ve altı kaldığında mavi olarak göster.
            if (!(hours >= 1) && !(minutes >= 5))
            {
                // Once set, the blue stays until SetCard restores the saved colour or OnCounterEnd
                // paints it red.
                counterTextField.color = new Color(50 / 255f, 164 / 255f, 214 / 255f);
            }

            // Daha uzun bir latefee counter'ı başladığında, kırmızı olmasın diye bekleme yaptım.
            if (minutes < 1 && seconds < 0.5f)
            {
                // Under half a second left, the text is left as it was, so the last number shown
                // stays until the end animation writes "...".
                return;
            }
            
            // No unit label is written, so 3700 s left shows "1" and 90 s left also shows "1".
            if (hours >= 1)
            {
                counterTextField.text = ((int) hours).ToString();
            }
            else if (minutes >= 1)
            {
                counterTextField.text = ((int) minutes).ToString();
            }
            else
            {
                counterTextField.text = ((int) seconds).ToString();
            }
        }

        public void OnCounterEnd(object sender, EventArgs args)
        {
            if (_currentChronometer != (Chronometer)sender) return;

            counterTextField.color = new Color(194 / 255f, 46 / 255f, 48 / 255f);
            
            // The scale is reset to one so the shake starts from normal size.
            gameObject.transform.localScale = Vector3.one;
            
            // The int overload gives -10 to 9, so rnd lies between -0.01 and 0.009 and the move
            // target stays within about 0.01 units of the local origin.
            float rnd = Random.Range(-10, 10) * 0.001f;
            float time = 0.4f;
            // Each tween lasts 0.36 to 0.56 s (0.4 times 0.9 to 1.4) and ping-pongs three times.
            LeanTween.moveLocal(gameObject, new Vector3(Random.Range(rnd, -rnd), 
                Random.Range(rnd, -rnd), 0), time * Random.Range(0.9f, 1.4f)).setEase(closeCurveX).setLoopPingPong(3);
            // The int overload of Random.Range excludes its maximum, so the tilt is 4 or 5
            // degrees.
            LeanTween.rotateZ(gameObject, Random.Range(4, 6), time * Random.Range(0.9f, 1.4f)).setEase(closeCurveY).setLoopPingPong(3);
            
            // The coroutine starts while the shake tweens are still running, and its first step
            // waits one second.
            StartCoroutine(EndRoutine());
        }

        private IEnumerator EndRoutine()
        {
            // The sequence runs as a squash, then "..." with a stretch, then a squash with a drop
            // of 10–40% of the screen height. After that comes a one-second fall of 1.4–2.4 screen
            // heights while the scale returns to one.
            yield return new WaitForSeconds(1f);
            
            LeanTween.scale(gameObject, new Vector3(1.1f, 0.6f, 1.1f), 0.4f).setEase(closeCurveY);
            
            yield return new WaitForSeconds(0.2f);
            
            counterTextField.text = "...";
            
            LeanTween.scale(gameObject, new Vector3(0.5f, 1.2f, 0.5f), 0.3f).setEase(closeCurveY);
            
            yield return new WaitForSeconds(0.4f);
            
            LeanTween.scale(gameObject, new Vector3(1.2f, 0.5f, 1.2f), 0.4f).setEase(closeCurveY);
            LeanTween.moveLocal(gameObject, new Vector3(0, Screen.height * Random.Range(-0.1f, -0.4f), 0), 0.2f).setEase(closeCurveX);

            yield return new WaitForSeconds(0.3f);

            yield return new WaitForSeconds(0.1f);
            
            LeanTween.moveLocal(gameObject, new Vector3(0, Screen.height * Random.Range(-1.4f, -2.4f), 0), 1f)
                .setEase(closeCurveZ);
            // The scale goes back to one during the fall, so a later reuse does not start
            // squashed.
            LeanTween.scale(gameObject, Vector3.one, 1);
        }
        
        /// <summary>
        /// This is subscribed in SetCard but does nothing when ticking starts.
        /// </summary>
        public void OnCounterStart(object sender, EventArgs args)
        {
        }
    }
}
