using DG.Tweening;
using UnityEngine;

namespace _Game.Scripts.InGame.OperatorSystem
{
    /// <summary>
    /// The level's gate pointer: it slides to each gate the player takes and counts them.
    /// </summary>
    public class SlotMachineManager : MonoBehaviour
    {
        [SerializeField] private Transform slotPointer;
        [SerializeField] private ParticleSystem indicatorNetParticle;

        public ParticleSystem IndicatorNetParticle => indicatorNetParticle;
        public int OperateCount { get; private set; }

        /// <summary>
        /// Half a second per unit of side distance, over the given speed: 4 units at speed 4 take 0.5 s.
        /// </summary>
        public static float CalculateOperateTime(float targetX, float lastX, float speed) => Mathf.Abs(targetX - lastX) / speed * 0.5f;

        public void MoveSlotPointer(Vector3 position, float distance)
        {
            slotPointer.position = position + Vector3.forward * distance;
        }

        public void MoveSlotPointerTo(Vector3 position, float duration)
        {
            slotPointer.DOMove(position, duration);
        }

        public void RefreshSlotOperateCount()
        {
            OperateCount++;
        }
    }
}
