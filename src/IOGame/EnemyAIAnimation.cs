/*
 * Sets up and drives an enemy's Animator. Initialize takes the animator controller from the
 * costume when it is a special costume, and otherwise uses the shared default enemy controller. It
 * then moves the child renderers that carry a DynamicUVGenerator onto a named layer. Once
 * Initialize has run, Update feeds the current speed and the speed relative to the maximum move
 * speed into the animator each frame. Before Initialize, Update returns at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using IOGame.IOCosmetic;

namespace IOGame
{
    public class EnemyAIAnimation : MonoBehaviour
    {
        private Animator _myAnimator;
        private IVelocityData _velocityData;
        private IMoveSpeedData _moveSpeedData;
        private bool _isInitialize;

        /// <summary>
        /// Parameter hashes are computed once, so SetFloat does not hash the parameter names every
        /// frame.
        /// </summary>
        private static readonly int Speed = Animator.StringToHash("Speed");
        private static readonly int Velocity = Animator.StringToHash("Velocity");

        public void Initialize(IOCostume costumeBase, IOAccessory accessoryBase, IVelocityData velocityData, IMoveSpeedData moveSpeedData)
        {
            _velocityData = velocityData;
            _moveSpeedData = moveSpeedData;
            _myAnimator = GetComponent<Animator>();

            if(costumeBase is IOSpecialCostume specialCostume)
            {
                _myAnimator.runtimeAnimatorController = specialCostume.CostumeAnimatorController;
            }
            
            else
            {
                _myAnimator.runtimeAnimatorController = GameResources.Instance.DefaultEnemyAnimatorController;
            }

            

            // If the accessory uses the base colour, the costume's layer applies; otherwise the
            // accessory's own layer does.
            SetLayers(accessoryBase.UseBaseColor
                    ? costumeBase.LayerName
                    : accessoryBase.LayerName
                    );

            _isInitialize = true;
        }

        private void SetLayers(string layerName)
        {
            List<Transform> outputList = new List<Transform>();

            // Passing true includes inactive children. Transforms of both MeshRenderers and
            // SkinnedMeshRenderers are gathered, but only those that also carry a
            // DynamicUVGenerator get the layer.
            List<Transform> transforms = _myAnimator.GetComponentsInChildren<MeshRenderer>(true).
                                                        Select(m => m.transform).ToList();

            transforms.AddRange(_myAnimator.GetComponentsInChildren<SkinnedMeshRenderer>(true).
                                            Select(m => m.transform).ToList());

            for (int i = 0; i < transforms.Count; i++) 
            {
                if(transforms[i].GetComponent<DynamicUVGenerator>() != null)
                    outputList.Add(transforms[i]);
            }

            foreach (Transform t in outputList) 
            { 
                t.gameObject.layer = LayerMask.NameToLayer(layerName);
            }
        }

        private void Update() 
        {
            if (!_isInitialize) { return; }
            // This is a normalised speed: a velocity magnitude of 3 with a MaxMoveSpeed of 6 gives
            // 0.5.
            _myAnimator.SetFloat(Velocity, _velocityData.Velocity.magnitude / _moveSpeedData.MaxMoveSpeed);
            // This is the raw speed in world units, not normalised.
            _myAnimator.SetFloat(Speed, _velocityData.Velocity.magnitude);
        }
    }
}
