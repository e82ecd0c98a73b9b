/*
 * Drives the settings panel's sound and haptic toggles, its two close buttons and a save button
 * that triggers HandSaveManager.SendSave. SetButtonStatusOnInitialize loads stored preferences
 * into the two disabled flags, sets each button's sprite and label, and applies the state to
 * AudioManager and HapticManager. After that, a click only flips the flag and visuals and raises
 * OnSoundButtonClicked or OnHapticButtonClicked. The click handlers call neither manager, so
 * subscribers read SoundDisabled or HapticDisabled to act. Both close buttons raise
 * OnExitButtonClicked.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using _Game.Scripts.Managers;
using UnityEngine.Serialization;

namespace _IxneNia.Scripts.Managers
{
    public class SettingsManager : MonoBehaviour
    {
        [SerializeField] private Sprite openImg;
        [SerializeField] private Sprite closeImg;
        [SerializeField] private Button soundButton;
        [SerializeField] private Button hapticButton;
        [SerializeField] private Button exitButton;
        [SerializeField] private Button exitButton2;

        [SerializeField] private TextMeshProUGUI soundButtonText;
        [SerializeField] private TextMeshProUGUI hapticButtonText;
        [SerializeField] private Button sendSaveButton;
        
        /// <summary>
        /// True means the feature is turned off; the default false means on.
        /// </summary>
        private bool _soundDisabled;
        private bool _hapticDisabled;

        public bool SoundDisabled => _soundDisabled;
        public bool HapticDisabled => _hapticDisabled;

        /// <summary>
        /// Localized labels, null until Awake reads them from LocManager.
        /// </summary>
        private string _open; 
        private string _closed;

        public event EventHandler OnSoundButtonClicked;
        public event EventHandler OnHapticButtonClicked;
        public event EventHandler OnExitButtonClicked;


        /// <summary>
        /// Labels are read from LocManager in Awake, which an inactive panel runs only when it first
        /// opens, so Awake then shows the state SetButtonStatusOnInitialize was given.
        /// </summary>
        private void Awake()
        {
            _open = LocManager.text.settingsOpenText;
            _closed = LocManager.text.settingsClosedText;
            // Rebuilt from the flags, because any label set earlier by SetButtonStatusOnInitialize
            // used the strings before they were loaded.
            soundButtonText.text = _soundDisabled ? _closed : _open;
            hapticButtonText.text = _hapticDisabled ? _closed : _open;
        }

        private void Start()
        {
            // The null-conditional call makes the button do nothing while SendSave has no handler.
            sendSaveButton.onClick.AddListener(() => HandSaveManager.SendSave?.Invoke());
            exitButton.onClick.AddListener(CloseWindow);
            exitButton2.onClick.AddListener(CloseWindow);
            soundButton.onClick.AddListener(SoundButtonClicked);
            hapticButton.onClick.AddListener(HapticButtonClicked);
        }

        /// <summary>
        /// Applies stored preferences to the buttons and managers; before Awake, Awake shows the
        /// labels.
        /// </summary>
        public void SetButtonStatusOnInitialize(PlayerPrefsData prefsData, AudioManager audioManager, HapticManager hapticManager)
        {
            _soundDisabled = prefsData.SoundDisabled;
            if (_soundDisabled)
            {
                soundButton.image.sprite = closeImg;
                soundButtonText.text = _closed;
                // Sound is touched only when disabled; the enabled branch leaves the audio volume
                // as it is.
                audioManager.MuteMasterVolume();
            }
            else
            {
                soundButton.image.sprite = openImg;
                soundButtonText.text = _open;
            }
            _hapticDisabled = prefsData.HapticDisabled;
            if (_hapticDisabled)
            {
                hapticButton.image.sprite = closeImg;
                hapticButtonText.text = _closed;
                hapticManager.DisableHaptics();
            }
            else
            {
                hapticButton.image.sprite = openImg;
                hapticButtonText.text = _open;
                // Haptics are set explicitly in both directions, unlike sound.
                hapticManager.EnableHaptics();
            }
        }

        private void SoundButtonClicked()
        {
            // Either value leads to the same call, because SwitchSoundButton chooses the direction
            // itself.
            switch (_soundDisabled)
            {
                case true:
                    SwitchSoundButton();
                    break;
                case false:
                    SwitchSoundButton();
                    break;
            }
            // Raised after the flag flips, so handlers read the new SoundDisabled.
            FireOnSoundButtonClicked();
        }

        private void HapticButtonClicked()
        {
            switch (_hapticDisabled)
            {
                case true:
                    SwitchHapticButton();
                    break;
                case false:
                    SwitchHapticButton();
                    break;
            }
            // Raised after the flip, so HapticDisabled already holds the new state.
            FireOnHapticButtonClicked();
        }

        private void ExitButtonClicked()
        {
            FireOnExitButtonClicked();
        }
        
        private void SwitchSoundButton()
        {
            // Flips the flag and keeps the visuals in step: disabled shows closeImg with the
            // closed label, enabled shows openImg with the open label.
            switch (_soundDisabled)
            {
                case true:
                    _soundDisabled = false;
                    soundButton.image.sprite = openImg;
                    soundButtonText.text = _open;
                    break;
                case false:
                    _soundDisabled = true;
                    soundButton.image.sprite = closeImg;
                    soundButtonText.text = _closed;
                    break;
            }
        }
        private void SwitchHapticButton()
        {
            switch (_hapticDisabled)
            {
                case true:
                    _hapticDisabled = false;
                    hapticButton.image.sprite = openImg;
                    hapticButtonText.text = _open;
                    break;
                case false:
                    _hapticDisabled = true;
                    hapticButton.image.sprite = closeImg;
                    hapticButtonText.text = _closed;
                    break;
            }
        }
        /// <summary>
        /// Both exit buttons route here and raise the same event.
        /// </summary>
        private void CloseWindow()
        {
            ExitButtonClicked();
        }

        /// <summary>
        /// Virtual, so a subclass can override how or whether each event is raised.
        /// </summary>
        protected virtual void FireOnSoundButtonClicked() { OnSoundButtonClicked?.Invoke(this, EventArgs.Empty); }
        protected virtual void FireOnHapticButtonClicked() { OnHapticButtonClicked?.Invoke(this, EventArgs.Empty); }
        protected virtual void FireOnExitButtonClicked() { OnExitButtonClicked?.Invoke(this, EventArgs.Empty); }
    }
}
