/*
 * Plays vibration feedback through the NiceVibrations library behind one scene-wide instance, with
 * a disable flag and a 0.1 second cooldown shared by all haptic kinds. Each Give method drops its
 * call when haptics are disabled or the cooldown is running. Otherwise it clears _canGive, plays
 * the haptic and schedules SetCanGiveTrue. When saved button state is initialized, the current
 * level number decides whether haptics start on.
 */
using _Game.Scripts.Managers;
using _IxneNia.Scripts.Interfaces;
using MoreMountains.NiceVibrations;
using UnityEngine;

namespace _IxneNia.Scripts.Managers
{
    public class HapticManager : MonoBehaviour, IInitializable
    {
        /// <summary>
        /// Set in Awake, so Instance is null until this component has awoken, and a later instance
        /// replaces an earlier one.
        /// </summary>
        private static HapticManager _instance;
        public static HapticManager Instance => _instance;

        public bool IsDisable { get; set; }
        /// <summary>
        /// This cooldown gate is shared by all four Give methods, so a soft haptic blocks a success
        /// haptic fired within the next 0.1 seconds.
        /// </summary>
        private bool _canGive = true;

        private void Awake()
        {
            _instance = this;
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// Sets both the local flag and the library's global switch, whereas SetEnableHaptic
        /// changes only the local flag.
        /// </summary>
        public void DisableHaptics() => (IsDisable, HapticController.hapticsEnabled) = (true, false);

        public void EnableHaptics() => (IsDisable, HapticController.hapticsEnabled) = (false, true);

        public void Haptic(HapticTypes type)
        {
            // Only MediumImpact gets its own haptic; any other type, Success and Failure included,
            // plays a soft impact.
            if (type == HapticTypes.MediumImpact) GiveMediumHaptic();
            else GiveSoftHaptic();
        }

        public void ChangeHaptic() => GiveSoftHaptic();

        public void SetButtonStatusOnInitialize(ActiveSaveData saveData)
        {
            bool isDisable =  SetEnableHaptic();
            saveData.SetButtonStatusForHaptic(isDisable);
        }

        private bool SetEnableHaptic()
        {
            // Levels above 13 start with haptics on, so level 14 returns false. Level 13 and below
            // turn haptics off and return true, and the save data receives that value as the
            // button status.
            if (GameManager.Instance.GetCurrentLevelNumber > 13)
            {
                IsDisable = false;
                return false;
            }

            IsDisable = true;
            return true;
        }

        private void SetCanGiveTrue()
        {
            _canGive = true;
        }
        
        public void GiveSoftHaptic()
        {
            if (IsDisable is true || _canGive is false)
                return ;

            _canGive = false;
            MMVibrationManager.Haptic(HapticTypes.SoftImpact);
            // Invoke calls SetCanGiveTrue by name after 0.1 seconds, which reopens the gate.
            Invoke(nameof(SetCanGiveTrue),0.1f);
        }
        
        public void GiveSuccessHaptic()
        {
            if (IsDisable is true || _canGive is false)
                return ;

            _canGive = false;
            MMVibrationManager.Haptic(HapticTypes.Success);
            Invoke(nameof(SetCanGiveTrue),0.1f); 
        }
        
        public void GiveFailureHaptic()
        {
            if (IsDisable is true || _canGive is false)
                return ;
            
            _canGive = false;
            MMVibrationManager.Haptic(HapticTypes.Failure);
            Invoke(nameof(SetCanGiveTrue),0.1f);
        }
        
        public void GiveMediumHaptic()
        {
            if (IsDisable is true || _canGive is false)
                return ;

            _canGive = false;
            MMVibrationManager.Haptic(HapticTypes.MediumImpact);
            Invoke(nameof(SetCanGiveTrue),0.1f);
        }
    }
}
