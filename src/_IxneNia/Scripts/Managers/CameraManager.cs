/*
 * Drives a Cinemachine state-driven camera rig through an Animator whose bool parameters pick the
 * active virtual camera. Initialize gathers the Animator, the state-driven camera and its child
 * virtual cameras, records the main camera, and registers condition callbacks on the AIController
 * of the first child transform; the [AIMethod] enter handlers route to ChangeCameraState.
 * ChangeCameraState clears all fourteen state bools and then sets the one for the requested state.
 * Per-state helpers find a virtual camera by parsing its GameObject name into a CameraStateHelper,
 * and coroutines chain state switches with waits tied to the blend time. Initialize must run
 * before the other members, which rely on the references it fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxneNia.Scripts.AI;
using _IxneNia.Scripts.Attributes;
using _IxneNia.Scripts.CameraSystem;
using _IxneNia.Scripts.Extensions;
using _IxneNia.Scripts.Interfaces;
using Cinemachine;
using UnityEngine;
using Debug = UnityEngine.Debug;
// ReSharper disable once CheckNamespace

namespace _IxneNia.Scripts.Managers
{
    /// <summary>
    ///   <para>Cameras in the image can be changed using this script.</para>
    /// </summary>
    public class CameraManager : MonoBehaviour, IInitializable
    {
        /// <summary>
        /// Assigned in Awake, so if several instances wake, the last one to do so is the one kept
        /// here.
        /// </summary>
        public static CameraManager Instance { get; private set; }

        private void Awake()
        {
            // Set in Awake so other scripts can reach the manager early, but members that use
            // CameraAnimator or the camera list still need Initialize to have run.
            Instance = this;
        }

        /// <summary>
        /// Initilize public fields
        /// Eg. references to scripts
        /// </summary>
        public void Initialize()
        {
            // Animator on this same GameObject; its bool parameters are what ChangeCameraState and
            // AnimatorConditionHandler write.
            CameraAnimator = GetComponent<Animator>();
            // Passing true includes inactive children, so the rig is found even while disabled.
            CinemachineStateDrivenCamera = GetComponentInChildren<CinemachineStateDrivenCamera>(true);
            // Depends on the state-driven camera found on the previous line.
            AddCamerasToList();
            
            // The scene's main camera must already exist when Initialize runs.
            MainCamera = Camera.main;
            
            // The menu state until the first ChangeCameraState.
            CurrentCameraState = CameraStateHelper.LocalMenu;
            // Needs an AIController on child 0 of this transform; see SetCameraStateConditions.
            SetCameraStateConditions();

            _isInitialized = true;
        }

        /// <summary>
        /// Sets the single bool matching the state, relying on ChangeCameraState having cleared
        /// them all first. A value with no case logs a warning and sets nothing, which leaves every
        /// state bool false.
        /// </summary>
        private void AnimatorConditionHandler(CameraStateHelper hash)
        {
            switch (hash)
            {
                case CameraStateHelper.Startup:
                    CameraAnimator.SetBool("IsStartup", true);
                    break;
                case CameraStateHelper.LocalMenu:
                    CameraAnimator.SetBool("IsLocalMenu", true);
                    break;
                case CameraStateHelper.Tutorial:
                    CameraAnimator.SetBool("IsTutorial", true);
                    break;
                case CameraStateHelper.Preparing:
                    CameraAnimator.SetBool("IsPreparing", true);
                    break;
                case CameraStateHelper.Start:
                    CameraAnimator.SetBool("IsStart", true);
                    break;
                case CameraStateHelper.Game:
                    CameraAnimator.SetBool("IsGame", true);
                    break;
                case CameraStateHelper.Finish:
                    CameraAnimator.SetBool("IsFinish", true);
                    break;
                case CameraStateHelper.BeforeBonus:
                    CameraAnimator.SetBool("IsBeforeBonus", true);
                    break;
                case CameraStateHelper.Bonus:
                    CameraAnimator.SetBool("IsBonus", true);
                    break;
                case CameraStateHelper.Special1:
                    CameraAnimator.SetBool("IsSpecial1", true);
                    break;
                case CameraStateHelper.Special2:
                    CameraAnimator.SetBool("IsSpecial2", true);
                    break;
                case CameraStateHelper.Special3:
                    CameraAnimator.SetBool("IsSpecial3", true);
                    break;
                case CameraStateHelper.Intro:
                    CameraAnimator.SetBool("IsIntro", true);
                    break;
                case CameraStateHelper.IntroFree:
                    CameraAnimator.SetBool("IsIntroFree", true);
                    break;
                default:
                    Debug.LogWarning("No condition for " + hash + " exiting!");
                    break;
            }
        }

        /// <summary>
        /// Adds one AICondition per state from Preparing to Special3, each pairing a callback, a
        /// label and the state. Startup, LocalMenu, Tutorial, Intro and IntroFree get no condition,
        /// so they are reached only by direct ChangeCameraState calls. Each statement looks up
        /// child 0 and its AIController again; GetChild(0) throws when the transform has no
        /// children.
        /// </summary>
        private void SetCameraStateConditions()
        {
            transform.GetChild(0).GetComponent<AIController>().Conditions.Add(
                new AIController.AICondition(GetPreparingCondition, "CameraPreparing", CameraStateHelper.Preparing));
            transform.GetChild(0).GetComponent<AIController>().Conditions.Add(
                new AIController.AICondition(GetStartCondition, "CameraStart", CameraStateHelper.Start));
            transform.GetChild(0).GetComponent<AIController>().Conditions.Add(
                new AIController.AICondition(GetGameCondition, "CameraGame", CameraStateHelper.Game));
            transform.GetChild(0).GetComponent<AIController>().Conditions.Add(new
                AIController.AICondition(GetFinishCondition, "CameraFinish", CameraStateHelper.Finish));
            transform.GetChild(0).GetComponent<AIController>().Conditions.Add(new
                AIController.AICondition(GetBeforeBonusCondition, "CameraBeforeBonus", CameraStateHelper.BeforeBonus));
            transform.GetChild(0).GetComponent<AIController>().Conditions.Add(
                new AIController.AICondition(GetBonusCondition, "CameraBonus", CameraStateHelper.Bonus));
            transform.GetChild(0).GetComponent<AIController>().Conditions.Add(
                new AIController.AICondition(GetSpecial1Condition, "CameraSpecial1", CameraStateHelper.Special1));
            transform.GetChild(0).GetComponent<AIController>().Conditions.Add(
                new AIController.AICondition(GetSpecial2Condition, "CameraSpecial2", CameraStateHelper.Special2));
            transform.GetChild(0).GetComponent<AIController>().Conditions.Add(
                new AIController.AICondition(GetSpecial3Condition, "CameraSpecial3", CameraStateHelper.Special3));
        }

        /// <summary>
        /// Condition callbacks handed to the AIController. As written, GetBeforeBonusCondition is
        /// the one that returns true; the rest return false.
        /// </summary>
        private bool GetPreparingCondition() => false;

        private bool GetStartCondition() => false;

        private bool GetGameCondition() => false;

        private bool GetFinishCondition() => false;

        private bool GetBeforeBonusCondition() => true;

        private bool GetBonusCondition() => false;

        private bool GetSpecial1Condition() => false;

        private bool GetSpecial2Condition() => false;

        private bool GetSpecial3Condition() => false;

        /// <summary>
        /// The AIMethod attribute marks these handlers for the AIController: entering a state
        /// switches the cameras to it.
        /// </summary>
        [AIMethod]
        private void PreparingStateEnter()
        {
            ChangeCameraState(CameraStateHelper.Preparing);
        }

        [AIMethod]
        private void StartStateEnter()
        {
            ChangeCameraState(CameraStateHelper.Start);
        }

        [AIMethod]
        private void GameStateEnter()
        {
            ChangeCameraState(CameraStateHelper.Game);
        }

        [AIMethod]
        private void FinishStateEnter()
        {
            ChangeCameraState(CameraStateHelper.Finish);
        }

        [AIMethod]
        private void BeforeBonusStateEnter()
        {
            ChangeCameraState(CameraStateHelper.BeforeBonus);
        }

        [AIMethod]
        private void BonusStateEnter()
        {
            ChangeCameraState(CameraStateHelper.Bonus);
        }

        [AIMethod]
        private void Special1StateEnter()
        {
            ChangeCameraState(CameraStateHelper.Special1);
        }

        [AIMethod]
        private void Special2StateEnter()
        {
            ChangeCameraState(CameraStateHelper.Special2);
        }

        [AIMethod]
        private void Special3StateEnter()
        {
            ChangeCameraState(CameraStateHelper.Special3);
        }

        /// <summary>
        ///   <para>Add virtual cameras to list.</para>
        /// </summary>
        private void AddCamerasToList()
        {
            // Cleared first because FindCamera calls this on every lookup; without it the list
            // would grow with duplicates each time.
            VirtualCameraList.Clear();
            // GetComponentsInChildren also returns a matching component on the GameObject itself,
            // and the state-driven camera is itself a CinemachineVirtualCameraBase, so it comes
            // first in the list, followed by its children in hierarchy order, inactive ones
            // included. Indexes given to FindCamera(int) therefore follow this order.
            foreach (CinemachineVirtualCameraBase child in CinemachineStateDrivenCamera.GetComponentsInChildren<CinemachineVirtualCameraBase>(true))
            {
                VirtualCameraList.Add(child);
            }
        }

        /// <summary>
        ///   <para>It returns camera as index value.</para>
        /// </summary>
        /// <param name="index"></param>
        public CinemachineVirtualCameraBase FindCamera(int index)
        {
            // Rebuilt on each lookup so cameras added to or removed from the rig since Initialize
            // are seen.
            AddCamerasToList();
            try
            {
                // Out-of-range indexes return null with a warning; for example index 5 with three
                // cameras logs "NeededIndex: 5 but index size: 3".
                if (index < 0 || index >= VirtualCameraList.Count)
                {   
                    Debug.LogWarning("NeededIndex: " + index + " but index size: " + VirtualCameraList.Count);
                    return null;
                }

                return VirtualCameraList[index];
            }
            catch (ArgumentOutOfRangeException)
            {
                // ignored
            }

            return null;
        }
        
        /// <summary>
        ///   <para>It returns camera as name.</para>
        /// </summary>
        /// <param name="name"></param>
        public CinemachineVirtualCameraBase FindCamera(string name)
        {
            // Rebuilds the list, then returns the first camera whose GameObject name matches
            // exactly.
            AddCamerasToList();
            foreach (CinemachineVirtualCameraBase c in VirtualCameraList)
            {
                if (c.name == name)
                    return c;
            }
            Debug.LogWarning("Not found this camera: " + name); 
            // With no match the first list entry is returned rather than null, which per the
            // ordering above is the state-driven camera itself.
            return VirtualCameraList[0];
        }

        /// <summary>
        /// All fourteen bools are reset before one is set, so the Animator never sees two state
        /// requests true at once. CurrentCameraState is updated even when the state has no matching
        /// bool.
        /// </summary>
        public void ChangeCameraState(CameraStateHelper cameraState)
        {
            CameraAnimator.SetBool("IsStartup", false);
            CameraAnimator.SetBool("IsLocalMenu", false);
            CameraAnimator.SetBool("IsTutorial", false);
            CameraAnimator.SetBool("IsPreparing", false);
            CameraAnimator.SetBool("IsStart", false);
            CameraAnimator.SetBool("IsGame", false);
            CameraAnimator.SetBool("IsFinish", false);
            CameraAnimator.SetBool("IsBeforeBonus", false);
            CameraAnimator.SetBool("IsBonus", false);
            CameraAnimator.SetBool("IsSpecial1", false);
            CameraAnimator.SetBool("IsSpecial2", false);
            CameraAnimator.SetBool("IsSpecial3", false);
            CameraAnimator.SetBool("IsIntro", false);
            CameraAnimator.SetBool("IsIntroFree", false);

            AnimatorConditionHandler(cameraState);
            CurrentCameraState = cameraState;
        }

        /// <summary>
        ///   <para>Sets follow values of all cameras to given transform.</para>
        /// </summary>
        /// <param name="targetTransform"></param>
        public void SetAllFollowTarget(Transform targetTransform) =>
            VirtualCameraList.ForEach(c => c.Follow = targetTransform);

        /// <summary>
        ///   <para>Sets aim values of all cameras to given transform.</para>
        /// </summary>
        /// <param name="targetTransform"></param>
        public void SetAllLookAtTarget(Transform targetTransform) =>
            VirtualCameraList.ForEach(c => c.LookAt = targetTransform);

        /// <summary>
        ///   <para>Finds the virtual camera object in current virtual camera list.</para>
        /// </summary>
        /// <param name="state"></param>
        public CinemachineVirtualCameraBase GetCameraByState(CameraStateHelper state) => VirtualCameraList.Find(c =>
        {
            // The name goes through GetValueWithoutSubstring("_") and then Enum.TryParse, which is
            // case-sensitive; Find returns the first camera whose name parses to the requested
            // state, or null when none does.
            return Enum.TryParse(c.name.GetValueWithoutSubstring("_"), out CameraStateHelper parsed) && parsed == state;
        });
        
        
        /// <summary>
        ///   <para>Changes ease in out time of current cinemachine state driven camera.</para>
        /// </summary>
        /// <param name="time"></param>
        public void ChangeEaseInOutTime(float time) => CinemachineStateDrivenCamera.m_DefaultBlend.m_Time = time;

        /// <summary>
        /// GetCameraByState yields null when no camera name parses to the state, and the assignment
        /// below then throws NullReferenceException; the same holds for the other single-camera
        /// setters.
        /// </summary>
        public void SetAimForSingleCamera(CameraStateHelper state, Transform target)
        {
            CinemachineVirtualCameraBase camera = GetCameraByState(state);
            camera.LookAt = target;
        }

        public void SetFollowForSingleCamera(CameraStateHelper state, Transform target)
        {
            CinemachineVirtualCameraBase camera = GetCameraByState(state);
            camera.Follow = target;
        }

        /// <summary>
        /// Only LookAt is set, to null when target is omitted, before the state switch; no
        /// field-of-view value is computed here.
        /// </summary>
        public void SetCameraStateWithAutoFOV(CameraStateHelper state, Transform target = null)
        {
            CinemachineVirtualCameraBase camera = GetCameraByState(state);
            camera.LookAt = target;
            ChangeCameraState(state);
        }

        /// <summary>
        /// Follow and LookAt both get the same target.
        /// </summary>
        public void SetBothForSingleCamera(CameraStateHelper state, Transform target)
        {
            CinemachineVirtualCameraBase camera = GetCameraByState(state);
            camera.LookAt = target;
            camera.Follow = target;
        }

        /// <summary>
        /// Starts the coroutine and returns at once, so the caller does not wait for the switch
        /// back.
        /// </summary>
        public void ChangeCameraFollowForAWhile(CameraStateHelper state, Transform target, float betweenTime, float easeInOutTime = 1F, CameraStateHelper returnState = CameraStateHelper.Game) =>
            StartCoroutine(ChangeCameraFollowForAWhileCoroutine(state, target, betweenTime, easeInOutTime, returnState));
    
        private IEnumerator ChangeCameraFollowForAWhileCoroutine(CameraStateHelper state, Transform target, float betweenTime, float easeInOutTime, CameraStateHelper returnState)
        {
            // The return-state camera gets the same Follow target first, so the view stays on the
            // target after switching back.
            SetFollowForSingleCamera(returnState, target);
            SetFollowForSingleCamera(state, target);

            // The blend time lives on the shared state-driven camera, so it also applies to every
            // later transition until changed again.
            ChangeEaseInOutTime(easeInOutTime);
            ChangeCameraState(state);
            // The wait is shortened by half the blend; for example betweenTime 3 and easeInOutTime
            // 1 wait 2.5 s before switching back.
            yield return new WaitForSeconds(betweenTime - easeInOutTime / 2);
            ChangeCameraState(returnState);
        }

        /// <summary>
        /// Same sequence as the follow variant, but it sets LookAt on both the temporary and return
        /// cameras.
        /// </summary>
        public void ChangeCameraAimForAWhile(CameraStateHelper state, Transform target, float betweenTime, float easeInOutTime = 1F, CameraStateHelper returnState = CameraStateHelper.Game) =>
            StartCoroutine(ChangeCameraAimForAWhileCoroutine(state, target, betweenTime, easeInOutTime, returnState));
        
        private IEnumerator ChangeCameraAimForAWhileCoroutine(CameraStateHelper state, Transform target, float betweenTime, float easeInOutTime, CameraStateHelper returnState)
        {
            SetAimForSingleCamera(returnState, target);
            SetAimForSingleCamera(state, target);

            ChangeEaseInOutTime(easeInOutTime);
            
            ChangeCameraState(state);
            // Same timing as the follow variant: betweenTime minus half of easeInOutTime, e.g. 2
            // and 1 give 1.5 s.
            yield return new WaitForSeconds(betweenTime - easeInOutTime / 2);
            
            ChangeCameraState(returnState);
        }

        /// <summary>
        /// Starts the coroutine and returns immediately; its parameter betweenTime becomes the
        /// coroutine's waitTime.
        /// </summary>
        public void ChangeCameraStateInTime(
            CameraStateHelper firstState,
            CameraStateHelper secondState,
            float betweenTime,
            Transform target,
            float initialEaseInOutTime = 0.25F,
            float initialWaitTime = 0.0F,
            bool setSecondStateTarget = false,
            Transform secondStateTarget = null
        ) => StartCoroutine(
            ChangeCameraStateInTimeCoroutine(
                firstState,
                secondState,
                betweenTime,
                target,
                initialEaseInOutTime,
                initialWaitTime,
                setSecondStateTarget,
                secondStateTarget
            )
        );
        
        private IEnumerator ChangeCameraStateInTimeCoroutine(
            CameraStateHelper firstState,
            CameraStateHelper secondState,
            float waitTime,
            Transform target,
            float initialEaseInOutTime,
            float initialWaitTime,
            bool setSecondStateTarget = false,
            Transform secondStateTarget = null
        )
        {
            // Blend time is set before any switch so the first transition already uses
            // initialEaseInOutTime.
            ChangeEaseInOutTime(initialEaseInOutTime);
            yield return new WaitForSeconds(initialWaitTime);
            ChangeCameraState(firstState);
            // Targets are assigned halfway through the blend, so the first camera is retargeted
            // while it is still blending in; with the default 0.25 s blend this is 0.125 s after
            // the switch.
            yield return new WaitForSeconds(initialEaseInOutTime / 2);
            SetBothForSingleCamera(firstState, target);
            
            // The second camera is retargeted only when the flag is true and a target is given;
            // otherwise it keeps whatever targets it had.
            if (setSecondStateTarget && secondStateTarget != null)
                SetBothForSingleCamera(secondState, secondStateTarget);
            
            // With defaults (initialWaitTime 0, blend 0.25) and waitTime 2, firstState starts at 0
            // s, targets change at 0.125 s and secondState starts at 2.125 s.
            yield return new WaitForSeconds(waitTime);
            ChangeCameraState(secondState);
        }

        private int CalculateFOV()
        {
            // Base plus base times zoomFactor, truncated toward zero; e.g. base 60 with zoom 0.25
            // gives 60 + 15 = 75, and zoom -0.1 gives 60 + (int)(-6.0) = 54.
            return baseFOVValue + (int) (zoomFactor * baseFOVValue);
        }

        private int CalculateOrthographicSize()
        {
            // Same scaling for orthographic size; e.g. base 5 with factor 0.5 gives 5 + (int)2.5 =
            // 7, since the cast truncates.
            return baseOrthographicSizeValue + (int) (orthographicZoomFactor * baseOrthographicSizeValue);
        }

        private void FireOnCameraAtNewFollowTarget()
        {
            // The delegate is copied to a local before the null check so a handler removed between
            // check and call cannot leave a null invocation; the other Fire methods follow the
            // same pattern.
            EventHandler onCameraAtNewFollowTarget = OnCameraAtNewFollowTarget;
            if (onCameraAtNewFollowTarget == null)
                return;
            
            onCameraAtNewFollowTarget(this, EventArgs.Empty);
        }

        private void FireOnCameraAtOldFollowTarget()
        {
            EventHandler onCameraAtOldFollowTarget = OnCameraAtOldFollowTarget;
            if (onCameraAtOldFollowTarget == null)
                return;
            
            onCameraAtOldFollowTarget(this, EventArgs.Empty);
        }

        private void FireOnCameraAtNewAimTarget()
        {
            EventHandler onCameraAtNewAimTarget = OnCameraAtNewAimTarget;
            if (onCameraAtNewAimTarget == null)
                return;
            
            onCameraAtNewAimTarget(this, EventArgs.Empty);
        }

        private void FireOnCameraAtOldAimTarget()
        {
            EventHandler onCameraAtOldAimTarget = OnCameraAtOldAimTarget;
            if (onCameraAtOldAimTarget == null)
                return;
            
            onCameraAtOldAimTarget(this, EventArgs.Empty);
        }

        private void FireOnCameraNewState()
        {
            EventHandler onCameraAtNewState = OnCameraAtNewState;
            if (onCameraAtNewState == null)
                return;
            
            onCameraAtNewState(this, EventArgs.Empty);
        }

        private void FireOnCameraOldState()
        {
            EventHandler onCameraAtOldState = OnCameraAtOldState;
            if (onCameraAtOldState == null)
                return;
            
            onCameraAtOldState(this, EventArgs.Empty);
        }
        
        /// <summary>
        /// Raised only through the matching Fire methods, always with this manager as sender and
        /// EventArgs.Empty.
        /// </summary>
        public event EventHandler OnCameraAtNewFollowTarget;
        public event EventHandler OnCameraAtOldFollowTarget;
        public event EventHandler OnCameraAtNewAimTarget;
        public event EventHandler OnCameraAtOldAimTarget;
        public event EventHandler OnCameraAtNewState;
        public event EventHandler OnCameraAtOldState;
        /// <summary>
        /// Null until Initialize runs; every state change goes through this Animator.
        /// </summary>
        public Animator CameraAnimator { get; private set; }
        private CinemachineStateDrivenCamera CinemachineStateDrivenCamera { get; set; }
        /// <summary>
        /// The list instance is fixed by the getter-only property; only its contents change,
        /// rebuilt by AddCamerasToList.
        /// </summary>
        private List<CinemachineVirtualCameraBase> VirtualCameraList { get; } = new List<CinemachineVirtualCameraBase>();
        /// <summary>
        /// Inspector values read only by CalculateFOV and CalculateOrthographicSize.
        /// </summary>
        [SerializeField] private int baseFOVValue;
        [SerializeField] private int baseOrthographicSizeValue;
        [SerializeField] private float zoomFactor;
        [SerializeField] private float orthographicZoomFactor;
        private AIController _cameraStateController;
        private bool _isInitialized;
        public Camera MainCamera { get; private set; }
        /// <summary>
        /// Initialize sets this to LocalMenu without touching the Animator, so the state bools keep
        /// their Animator defaults until the first ChangeCameraState call.
        /// </summary>
        public CameraStateHelper CurrentCameraState { get; private set; }
    }
}
