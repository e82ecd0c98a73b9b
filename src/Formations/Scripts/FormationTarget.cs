/*
 * Unit that eases toward a follow position each frame while enabled, and can be detached from its
 * army and destroyed.
 */
using FSMDef;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Formations.Scripts
{
    public class FormationTarget : MonoBehaviour
    {
        [SerializeField] private float moveSpeed;
        public Vector3 FollowPos { get; set; }
        public int FollowIndex { get; set; }

        public bool UpdateFormationPosition { get; set; }
        public bool CanMove { get; set; }
        public ArmyBase Army { get; set; }

        public float MoveSpeed
        {
            get => moveSpeed;
            set => moveSpeed = value;
        }

        private void Update()
        {
            if (UpdateFormationPosition)
            {
                // Moves a fraction of the remaining gap each frame, slowing near the target; speed
                // 5 at 0.02 s closes 10%.
                transform.position = Vector3.Lerp(transform.position, FollowPos, MoveSpeed * Time.deltaTime);
            }
        }

        public void Kill()
        {
            // Cleared first because Destroy only removes the object after the current frame's
            // update.
            CanMove = false;
            Army = null;
            Destroy(gameObject);
        }
    }
}
