// Stand-in for Cinemachine: virtual cameras keep their follow/aim targets and priority; the state-driven camera keeps its blend and prints one "[camera]" line on each state change.
using System.Linq;
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public int Priority { get; set; } = 10;
        public Transform Follow { get; set; }
        public Transform LookAt { get; set; }
        public string Name => name;
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase { }

    [System.Serializable]
    public struct CinemachineBlendDefinition
    {
        public enum Style { Cut, EaseInOut, EaseIn, EaseOut, HardIn, HardOut, Linear }
        public Style m_Style;
        public float m_Time;
        public CinemachineBlendDefinition(Style style, float time) { m_Style = style; m_Time = time; }
    }

    public class CinemachineStateDrivenCamera : CinemachineVirtualCameraBase
    {
        public CinemachineBlendDefinition m_DefaultBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.EaseInOut, 2f);
        public Animator m_AnimatedTarget;
        private string _state;

        // The target's controller is in the state whose "Is" bool is on (IsGame: Game).
        private void LateUpdate()
        {
            var on = m_AnimatedTarget?.parameters.FirstOrDefault(p => m_AnimatedTarget.GetBool(p.name))?.name;
            if (on == null || on == _state) return;
            _state = on;
            Engine.Write($"[camera] {(on.StartsWith("Is") ? on.Substring(2) : on)}");
        }
    }

    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineBlendDefinition m_DefaultBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.EaseInOut, 2f);
    }
}
