/*
 * Spawns short-lived UI texts, animates them with DOTween tweens sequenced by coroutines, and
 * destroys each one when its animation ends. Callers reach it through the static Instance assigned
 * in Awake. PlayFloatingText shows a text that rises near a point, and PlayComboText shows a
 * "+value text" label that pops up under one RectTransform and then slides into another. Each call
 * runs its own coroutine, so several texts can overlap.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace _Game.GenericSystems.FloatingUISystem
{
    public class FloatingTextManager : MonoBehaviour
    {
        public static FloatingTextManager Instance;
        [SerializeField] private FloatingCanvas floatingCanvasPrefab;
        [SerializeField] private TextMeshProUGUI textPrefab;
        [SerializeField] private TextMeshProUGUI comboTextPrefab;
        [SerializeField] private AnimationCurve textCurve;
        [SerializeField] private AnimationCurve returnBackCurve;

        private void Awake()
        {
            Instance = this;
        }

        public void PlayFloatingText(string text, float duration, Vector3 startLocalPos,
            RectTransform parent, bool scaleFade = true, float fadeSpeed = 5)
        {
            // The coroutines run on this component, so this manager must stay active for the text
            // to animate and be destroyed.
            StartCoroutine(FloatingTextRoutine(text, duration, startLocalPos, parent, scaleFade, fadeSpeed));
        }
        public void PlayComboText(int value, string text, float duration, RectTransform startParent, RectTransform targetParent,
            float fadeSpeed = 5)
        {
            StartCoroutine(ComboTextRoutine(value, text, duration, startParent, targetParent, fadeSpeed));
        }
        
        private IEnumerator FloatingTextRoutine(string text, float duration, Vector3 startLocalPos,
            RectTransform parent, bool scaleFade = true, float fadeSpeed = 5)
        {
            FloatingCanvas floatingCanvas = null;
            TextMeshProUGUI comboFloatingText = null;
            if (scaleFade)
            {
                floatingCanvas = Instantiate(floatingCanvasPrefab, parent);
                comboFloatingText = floatingCanvas.TextField;
            }
            else
            {
                comboFloatingText = Instantiate(textPrefab, parent);
            }
            
            comboFloatingText.rectTransform.localPosition = startLocalPos;
            // Alpha is forced to 1 so the text starts fully visible whatever the prefab's alpha.
            comboFloatingText.color = new Color(comboFloatingText.color.r, comboFloatingText.color.g,
                comboFloatingText.color.b, 1);
            comboFloatingText.text = text;

            if (scaleFade)
            {
                // Snaps the canvas to zero scale right away so the next tween pops it in from
                // nothing.
                floatingCanvas.transform.DOScale(0, 0);
                floatingCanvas.transform.DOScale(1, 0.25f).SetEase(Ease.OutBack);
                yield return new WaitForSeconds(0.25f);
                // After the 0.25 s pop, the text drifts 75 units up and right while growing by 0.2
                // on each axis, then the canvas shrinks away, so the whole sequence lasts 1.5 s.
                comboFloatingText.rectTransform.DOAnchorPosY(startLocalPos.y + 75, 0.25f);
                comboFloatingText.rectTransform.DOAnchorPosX(startLocalPos.x + 75, 0.25f);
                var newScale = new Vector3
                {
                    x = comboFloatingText.rectTransform.localScale.x + 0.2f,
                    y = comboFloatingText.rectTransform.localScale.y + 0.2f,
                    z = comboFloatingText.rectTransform.localScale.z + 0.2f
                };
                comboFloatingText.rectTransform.DOScale(newScale, 0.5f);
                yield return new WaitForSeconds(0.75f);
                floatingCanvas.transform.DOScale(0, 0.5f).SetEase(Ease.InBack);
                yield return new WaitForSeconds(0.5f);
                Destroy(floatingCanvas.gameObject);
            }
            else
            {
                // Without scaling, the text rises 75 units and fades out over the same 1 s before
                // being destroyed.
                comboFloatingText.rectTransform.DOAnchorPosY(startLocalPos.y + 75, 1f);
                comboFloatingText.DOFade(0, 1f).SetEase(Ease.OutQuad);

                yield return new WaitForSeconds(1f);

                Destroy(comboFloatingText.gameObject);
            }
        }
        private IEnumerator ComboTextRoutine(int value, string text, float duration,
            RectTransform startParent, RectTransform targetParent, float speed = 5)
        {
            FloatingCanvas floatingCanvas = Instantiate(floatingCanvasPrefab, startParent);
            var comboFloatingText = floatingCanvas.TextField;

            comboFloatingText.color = new Color(comboFloatingText.color.r, comboFloatingText.color.g,
                comboFloatingText.color.b, 1);
            // A value of 3 with the text "Combo" shows "+3 Combo".
            comboFloatingText.text = $"+{value} {text}";

            floatingCanvas.transform.DOScale(0, 0);
            floatingCanvas.transform.DOScale(1, 0.25f).SetEase(Ease.OutBack);

            yield return new WaitForSeconds(0.25f);
            // Reparenting keeps the world position, so the loop below moves the canvas from where
            // it is toward the target parent's local origin.
            floatingCanvas.transform.SetParent(targetParent);

            bool isFinished = false;
            float destination = 0;
            var currentScale = comboFloatingText.rectTransform.localScale;
            var newScale = new Vector3(currentScale.x * 2, currentScale.y * 2, currentScale.z * 2);
            comboFloatingText.rectTransform.DOScale(newScale, 0.5f).SetEase(Ease.OutBack);
            while (!isFinished)
            {
                var lastPos = floatingCanvas.transform.localPosition;
                // Steps x and y toward 0 by speed units per frame, not per second, so travel time
                // depends on frame rate.
                floatingCanvas.transform.localPosition = new Vector3(
                    Mathf.MoveTowards(lastPos.x, destination, speed),
                    Mathf.MoveTowards(lastPos.y, destination, speed),
                    lastPos.z);
                // Runs alongside the 2x scale tween started above, pulling the text's scale back
                // toward 1 by speed/10 per frame.
                comboFloatingText.transform.localScale = Vector3.MoveTowards(comboFloatingText.transform.localScale,
                    new Vector3(1, 1, 1), speed / 10);
                // Ends once y has arrived and x has stopped moving. With speed 5 from (20, 12),
                // the canvas passes (15, 7), (10, 2), (5, 0) and (0, 0), and the next frame, with
                // x unchanged, finishes.
                if (floatingCanvas.transform.localPosition.x == lastPos.x &&
                    floatingCanvas.transform.localPosition.y == destination)
                    isFinished = true;
                yield return null;
            }

            floatingCanvas.transform.DOScale(0, 0.5f).SetEase(Ease.InBack);
            yield return new WaitForSeconds(0.5f);
            Destroy(floatingCanvas.gameObject);
        }
    }
}
