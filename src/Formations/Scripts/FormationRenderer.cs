/*
 * Draws an editor gizmo for each slot of the assigned formation: a filled sphere with a black wire
 * outline, turned about the vertical axis to face the main camera. Nothing is drawn without a
 * formation or on calls where transform.hasChanged is false.
 */
using UnityEngine;

namespace Formations.Scripts
{
    public class FormationRenderer : MonoBehaviour
    {
        private FormationBase _formation;

        [SerializeField]
        [Tooltip("Gizmo unit size.")]
        private Vector3 _unitGizmoSize = new(0.45f, 0.45f, 0.45f);

        [SerializeField]
        private Color _gizmoColor = new(1, 0f, 0f, 1);

        public FormationBase Formation
        {
            get => _formation;
            set => _formation = value;
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = _gizmoColor;
            var formation = Formation;
            if (formation == null) return;

            if (transform.hasChanged)
            {
                Vector3 thispos = transform.position;
                Vector3 cam = Camera.main.transform.position;
                // Atan2(dx, dz) gives yaw from +z toward +x; a camera directly along +x (dx=1,
                // dz=0) yields 90 degrees.
                float rot = Mathf.Atan2(cam.x - thispos.x, cam.z - thispos.z)
                            * Mathf.Rad2Deg;
                Quaternion look = Quaternion.Euler(0, rot, 0);
                foreach (var p in formation.EvaluatePoints())
                {
                    Matrix4x4 dspMatrix = Matrix4x4.TRS(p, look, _unitGizmoSize);
                    // Vertices pass through the slot's TRS first, then through localToWorldMatrix.
                    Gizmos.matrix = transform.localToWorldMatrix * dspMatrix;

                    // Restored for each slot because the outline below leaves the color black.
                    Gizmos.color = _gizmoColor;
                    // Radius 0.4 in slot space is scaled by _unitGizmoSize, so 0.45 gives 0.18
                    // before the object's own scale.
                    Gizmos.DrawSphere(Vector3.zero, 0.4f);

                    Gizmos.color = Color.black;
                    Gizmos.DrawWireSphere(Vector3.zero, 0.4f);
                }
            }
        }
    }
}
