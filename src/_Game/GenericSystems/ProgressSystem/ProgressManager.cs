/*
 * Drives one on-screen progress bar that is split into parts. Awake sets the shared instance, and
 * Start builds one toggle marker per part. Callers then choose the active part with
 * SetProgressPart and pass amounts to IncreaseProgress and DecreaseProgress, which update a raw
 * value and its share of the part's maximum. Update eases the bar's fill toward that share once
 * progress has risen. Pooled floating texts, a bounce on the timer label and events on increase
 * and finish give feedback, while ResetAll and EndProgress restore or finalize the markers.
 */
using System; 
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using _Game.Scripts.Managers;


namespace _Game.GenericSystems.ProgressSystem
{
    public class ProgressManager : MonoBehaviour
    {
        public static ProgressManager Instance
        {
            get;
            private set;
        }

        [Header("PROGRESS BAR COMPONENTS")] 
        [SerializeField] private Image progressImage;
        [SerializeField] private float fillSpeed;
        [SerializeField] private Transform coinSpawnRoot;
        [SerializeField] private RectTransform textSpawnRoot;
        [SerializeField] private List<string> motivationTexts; 
        public float CurrentProgressPercent
        {
            get;
            private set;
        }

        [Header("PART COMPONENTS")] 
        [SerializeField] private ProgressToggle partTogglePrefab;
        [SerializeField] private int partCount;
        [SerializeField] private float highlightScaleRate;
        [SerializeField] private float scaleSpeed;
        [SerializeField] private Transform partToggleSpawnRoot;
        [SerializeField] private Sprite completedPartToggleSprite;
        [SerializeField] private Sprite currentPartToggleSprite;

        public float MaxProgressValue
        {
            get;
            private set;
        }

        public float LevelProgressScore
        {
            get;
            private set;
        }

        #region PROGRESS_TIMER

        public System.Action OnProgressIncreasedAction;

        public System.Action OnProgressFinishedAction;
        
        [Header("Progress Timer")]
        [SerializeField] private TextMeshProUGUI timerTextField;

        [SerializeField] private List<String> timerWarningText;
        [SerializeField] private RectTransform timerComboTextStartParent;
        [SerializeField] private AnimationCurve boingScaleCurve;

        [SerializeField]
        private Button retryButton;

        #endregion


        /// <summary>
        /// Part markers keyed by part index, from 0 to partCount - 1 after InitProgressSlider;
        /// SetProgressPart indexes it directly, so an index outside that range throws.
        /// </summary>
        private Dictionary<int, ProgressToggle> _partToggleDict = new Dictionary<int, ProgressToggle>();
        private float _currentProgress;
        private float _boingTimer;
        /// <summary>
        /// True while BoingTimerRoutine runs; DecreaseProgress skips its warning text in the
        /// meantime.
        /// </summary>
        private bool _isTimerBoing;
        /// <summary>
        /// Gates the fill easing in Update; IncreaseProgress sets it, and ResetAll and
        /// OnProgressFinished clear it.
        /// </summary>
        private bool _isTimerActive;
        private bool _isTimerPaused;

        /// <summary>
        /// Takes a pooled text and pops it in over 0.2 s with a random tilt of up to 20 degrees
        /// either way. It holds for duration seconds, then shrinks over 0.2 s and goes back to the
        /// pool, so with the default it lasts about 5.4 s.
        /// </summary>
        public void SpawnText(string overrideText = "", float duration = 5f)
        {
            var text = FastPoolManager.GetFromPool("MotivationText", textSpawnRoot.transform.position, Quaternion.identity).GetComponent<RectTransform>();
            text.localScale = Vector3.zero;
            text.SetParent(textSpawnRoot);
            text.GetComponentInChildren<TextMeshProUGUI>().text = overrideText;
            text.localScale = Vector3.zero;
            text.transform.position = textSpawnRoot.position;
            text.gameObject.SetActive(true);
            var randomRotation = Random.Range(-20f, 20f);
            text.DORotateQuaternion( Quaternion.Euler(0,0,randomRotation), 0.2f);
            text.DOScale(Vector3.one, 0.2f)
                .SetEase(Ease.OutBack)
                .OnComplete(() => {
                    text.DOScale(Vector3.zero, 0.2f)
                        .SetEase(Ease.InBack)
                        .SetDelay(duration)
                        .OnComplete(() => {
                            text.gameObject.SetActive(false);
                            FastPoolManager.GiveBackToPool("MotivationText", text.gameObject);
                        });
                });
        }

        public void SpawnComboText(int value)
        {
            // Larger combos get larger text, between 1x and 3x: value 3 gives 0.6, which is raised
            // to 1; value 10 gives 2; value 20 gives 4, which is capped at 3.
            var scaleFactor = Mathf.Clamp(value * 0.2f, 1f, 3f);
            var textPrefab = FastPoolManager.GetFromPool("ComboText", Vector3.zero, Quaternion.identity).GetComponent<RectTransform>(); 
            textPrefab.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
            textPrefab.transform.position = timerComboTextStartParent.position;
            textPrefab.GetComponentInChildren<TextMeshProUGUI>().text = "+" + value.ToString();
            textPrefab.SetParent(timerComboTextStartParent);
            textPrefab.gameObject.SetActive(true);
        }

        public void PlayBoingTimer()
        {
            StartCoroutine(BoingTimerRoutine());
        }

        /// <summary>
        /// Sets the timer label's scale to 1 plus the curve's value at the elapsed time for just
        /// over one second, then restores scale 1 and clears _isTimerBoing.
        /// </summary>
        IEnumerator BoingTimerRoutine()
        {
            _isTimerBoing = true;
            _boingTimer = 0;

            while (true)
            {
                _boingTimer += Time.deltaTime;

                var scaleValue = boingScaleCurve.Evaluate(_boingTimer);

                timerTextField.transform.localScale = new Vector3(1 + scaleValue, 1 + scaleValue, 1 + scaleValue);

                if (_boingTimer > 1f)
                {
                    _isTimerBoing = false;
                    timerTextField.transform.localScale = new Vector3(1, 1, 1);
                    break;
                }

                yield return null;
            }
        }

        private void Start()
        {
            InitProgressSlider();
        }
        public void EnableRetryButton(bool status){
            retryButton.gameObject.SetActive(status);
        }
        

        private _Game.Scripts.Managers.UIManager UIManager => _Game.Scripts.Managers.UIManager.Instance;

        private void Awake()
        {
            Instance = this;
        }
        
        /// <summary>
        /// While progress is running, the bar moves toward the current percent at fillSpeed per
        /// second.
        /// </summary>
        private void Update()
        {
            if (_isTimerActive)
                progressImage.fillAmount = Mathf.MoveTowards(progressImage.fillAmount, CurrentProgressPercent, fillSpeed * Time.deltaTime);
        }

        /// <summary>
        /// Starts a part from zero. Every marker is cleared, the given part gets the completed
        /// sprite at normal scale, and the next part, if there is one, gets the current sprite, its
        /// check image and a scale of highlightScaleRate. A maxProgressValue of zero makes the
        /// share 0/0, which is NaN for floats.
        /// </summary>
        public void SetProgressPart(int partIndex, float maxProgressValue)
        {
            MaxProgressValue = maxProgressValue;
            _currentProgress = 0;

            CurrentProgressPercent = _currentProgress / MaxProgressValue;
            // The fill is set at once rather than eased, so the bar snaps to empty when a part
            // begins.
            progressImage.fillAmount = CurrentProgressPercent;

            foreach (var pair in _partToggleDict)
            {
                pair.Value.Toggle.isOn = false;
                pair.Value.ToggleCheckImage.sprite = completedPartToggleSprite;
                pair.Value.GetComponent<Image>().sprite = currentPartToggleSprite;
                pair.Value.ToggleCheckImage.gameObject.SetActive(false);
                // The next part's toggle takes only its highlight scaling below, so no two routines
                // scale one toggle.
                if (pair.Key != partIndex + 1)
                    StartCoroutine(ScaleRoutine(pair.Value.transform, Vector3.one));
            }

            _partToggleDict[partIndex].Toggle.isOn = true;
            _partToggleDict[partIndex].GetComponent<Image>().sprite = completedPartToggleSprite;
            _partToggleDict[partIndex].ToggleCheckImage.gameObject.SetActive(false);
            StartCoroutine(ScaleRoutine(_partToggleDict[partIndex].transform, new Vector3(1f, 1f, 1f)));


            // The last part has no successor, so nothing is highlighted; with partCount 3 and
            // partIndex 2, the check 3 < 3 fails.
            if (partIndex + 1 < _partToggleDict.Count)
            {
                _partToggleDict[partIndex + 1].Toggle.isOn = false;
                _partToggleDict[partIndex + 1].GetComponent<Image>().sprite = currentPartToggleSprite;
                _partToggleDict[partIndex + 1].ToggleCheckImage.gameObject.SetActive(true);
                StartCoroutine(ScaleRoutine(_partToggleDict[partIndex + 1].transform,
                    new Vector3(1f, 1f, 1f) * highlightScaleRate));
            }
        }

        /// <summary>
        /// Adds to the raw progress and recomputes the share: with max 200 and progress 50, adding
        /// 30 gives 80 and a share of 0.4. It also turns on the fill easing in Update, which stays
        /// off after a reset or finish until the next call here.
        /// </summary>
        public void IncreaseProgress(float progress)
        {
            _currentProgress += progress;
            CurrentProgressPercent = _currentProgress / MaxProgressValue;

            // Only changes of 10 or more in either direction show a motivation text; the list
            // needs at least one entry, or indexing throws.
            if (progress >= 10 || progress <= -10)
                SpawnText(motivationTexts[Random.Range(0, motivationTexts.Count)]);

            OnProgressIncreasedAction?.Invoke();
            _isTimerActive = true;
        }

        /// <summary>
        /// Subtracts without raising OnProgressIncreasedAction or turning on the easing, so the bar
        /// follows the drop only if easing is already on.
        /// </summary>
        public void DecreaseProgress(float progress)
        {
            _currentProgress -= progress;
            CurrentProgressPercent = _currentProgress / MaxProgressValue;

            // Compares the raw value, not the share: 60 minus 20 gives 40, which is below 50, so a
            // warning shows for 1.5 s unless the timer label is bouncing.
            if (_currentProgress < 50 && !_isTimerBoing)
            {
                var text = timerWarningText[Random.Range(0, timerWarningText.Count)];
                SpawnText(text, 1.5f);
            }
        }

        /// <summary>
        /// Rebuilds the markers from partCount. Old markers are destroyed and a new dictionary
        /// replaces the old one, so no earlier keys remain. Part 0 starts checked, with the
        /// completed sprite and a check image 1.35 times larger; the other parts start unchecked
        /// with the current sprite.
        /// </summary>
        public void InitProgressSlider()
        {
            //spawn toggles
            foreach (var pair in _partToggleDict)
            {
                Destroy(pair.Value.gameObject);
            }

            _partToggleDict = new Dictionary<int, ProgressToggle>();

            for (var i = 0; i < partCount; i++)
            {
                var toggle = Instantiate(partTogglePrefab, partToggleSpawnRoot);
                if (i == 0)
                {
                    toggle.Toggle.isOn = true;
                    toggle.ToggleCheckImage.sprite = completedPartToggleSprite;
                    toggle.ToggleCheckImage.rectTransform.localScale *= 1.35f;
                    toggle.GetComponent<Image>().sprite = completedPartToggleSprite;
                }
                else
                {
                    toggle.Toggle.isOn = false;
                    toggle.ToggleCheckImage.sprite = completedPartToggleSprite;
                    toggle.GetComponent<Image>().sprite = currentPartToggleSprite;
                }

                _partToggleDict[i] = toggle;
            }
        }

        /// <summary>
        /// Empties the bar and the raw progress, stops the easing and unchecks every marker;
        /// CurrentProgressPercent and MaxProgressValue keep their values until the next part or
        /// progress change.
        /// </summary>
        public void ResetAll()
        {
            progressImage.fillAmount = 0;
            _currentProgress = 0;
            _isTimerActive = false;

            foreach (var pair in _partToggleDict)
            {
                pair.Value.Toggle.isOn = false;
                pair.Value.ToggleCheckImage.gameObject.SetActive(false);
                pair.Value.GetComponent<Image>().sprite = currentPartToggleSprite;
            }
        }

        /// <summary>
        /// Stops the bar from following progress, so its fill freezes in place, then notifies
        /// listeners.
        /// </summary>
        public void OnProgressFinished()
        {
            _isTimerActive = false;
            _isTimerPaused = true;
            OnProgressFinishedAction?.Invoke();
        }

        /// <summary>
        /// Gives every marker's check image the completed sprite without changing whether it is
        /// checked or shown.
        /// </summary>
        public void EndProgress()
        {
            foreach (var pair in _partToggleDict)
            {
                pair.Value.ToggleCheckImage.sprite = completedPartToggleSprite;
            }
        }

        /// <summary>
        /// Vector3.Lerp clamps its factor at 1, so once timer times scaleSpeed reaches 1 the scale
        /// lands exactly on the target and the loop ends; with scaleSpeed 4 this takes about 0.25
        /// s. With a scaleSpeed of zero, the loop ends only if the start scale already equals the
        /// target.
        /// </summary>
        IEnumerator ScaleRoutine(Transform targetTransform, Vector3 targetScale)
        {
            Vector3 startScale = targetTransform.localScale;
            float timer = 0;

            while (true)
            {
                timer += Time.deltaTime;

                targetTransform.localScale = Vector3.Lerp(startScale, targetScale, timer * scaleSpeed);

                yield return null;

                if (targetTransform.localScale == targetScale)
                {
                    break;
                }
            }
        }
    }
}
