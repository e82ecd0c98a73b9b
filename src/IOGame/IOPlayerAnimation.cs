/*
 * Drives the player's Animator from cosmetic choices and movement. Initialize is called once the
 * cosmetic model exists. It picks one layer name from whichever costume and accessory are present,
 * and SetLayers turns that name into a single active layer among layers 0 to 6. Update then feeds
 * velocity magnitude and move speed into the Animator each frame, but only after Initialize has
 * stored the data sources.
 */
using UnityEngine;

namespace IOGame
{
    public class IOPlayerAnimation : MonoBehaviour
    {
        private Animator _myAnimator;
        
        private IVelocityData _velocityData;
        private IMoveSpeedData _moveSpeedData;

        /// <summary>
        /// Stays false until Initialize runs, which keeps Update from using the Animator and data
        /// sources while they are still null.
        /// </summary>
        private bool _isInitialize;
        
        /// <summary>
        /// Parameter names are hashed once and shared by every instance, which avoids string
        /// lookups on each SetFloat call.
        /// </summary>
        private static readonly int Speed = Animator.StringToHash("Speed");
        private static readonly int Velocity = Animator.StringToHash("Velocity");

        /// <summary>
        /// The layer name depends on which items exist. With neither, the idle layer is used. With
        /// only one item, that item's itemType is used. With both, the accessory's layerName wins
        /// over the costume.
        /// </summary>
        public void Initialize(IOCosmetic.IOCostume costumeBase, IOCosmetic.IOAccessory accessoryBase,
            IVelocityData velocityData, IMoveSpeedData moveSpeedData)
        {
            _myAnimator = GetComponent<Animator>();
            _velocityData = velocityData;
            _moveSpeedData = moveSpeedData;


            if (accessoryBase == null && costumeBase == null)
            {
                SetLayers(IOConstant.IdleLayer);
            }
            else if (accessoryBase == null && costumeBase != null)
            {
                SetLayers(costumeBase.itemType.ToString());
            }
            else if (accessoryBase != null && costumeBase == null)
            {
                SetLayers(accessoryBase.itemType.ToString());
            }
            else if (accessoryBase != null && costumeBase != null)
            {
                SetLayers(accessoryBase.layerName.ToString());
            }
            
            _isInitialize = true;
        }

        /// <summary>
        /// Each recognised name gives weight 1 to exactly one layer and weight 0 to the other six.
        /// For example, CapLayerName activates layer 3 alone.
        /// </summary>
        private void SetLayers(string layerName)
        {
            
            switch (layerName)
            {
                // The idle case puts full weight back on base layer 0, so no cosmetic layer blends
                // in.
                case IOConstant.IdleLayer:
                    _myAnimator.SetLayerWeight(0, 1f);
                    _myAnimator.SetLayerWeight(1, 0f);
                    _myAnimator.SetLayerWeight(2, 0f);
                    _myAnimator.SetLayerWeight(3, 0f);
                    _myAnimator.SetLayerWeight(4, 0f);
                    _myAnimator.SetLayerWeight(5, 0f);
                    _myAnimator.SetLayerWeight(6, 0f);
                    break;
                case IOConstant.TShirt:
                    _myAnimator.SetLayerWeight(0, 0f);
                    _myAnimator.SetLayerWeight(1, 1f);
                    _myAnimator.SetLayerWeight(2, 0f);
                    _myAnimator.SetLayerWeight(3, 0f);
                    _myAnimator.SetLayerWeight(4, 0f);
                    _myAnimator.SetLayerWeight(5, 0f);
                    _myAnimator.SetLayerWeight(6, 0f);
                    break;
                case IOConstant.NecklaceLayerName:
                    _myAnimator.SetLayerWeight(0, 0f);
                    _myAnimator.SetLayerWeight(1, 0f);
                    _myAnimator.SetLayerWeight(2, 1f);
                    _myAnimator.SetLayerWeight(3, 0f);
                    _myAnimator.SetLayerWeight(4, 0f);
                    _myAnimator.SetLayerWeight(5, 0f);
                    _myAnimator.SetLayerWeight(6, 0f);
                    break;
                case IOConstant.CapLayerName:
                    _myAnimator.SetLayerWeight(0, 0f);
                    _myAnimator.SetLayerWeight(1, 0f);
                    _myAnimator.SetLayerWeight(2, 0f);
                    _myAnimator.SetLayerWeight(3, 1f);
                    _myAnimator.SetLayerWeight(4, 0f);
                    _myAnimator.SetLayerWeight(5, 0f);
                    _myAnimator.SetLayerWeight(6, 0f);
                    break;
                case IOConstant.GlassesLayerName:
                    _myAnimator.SetLayerWeight(0, 0f);
                    _myAnimator.SetLayerWeight(1, 0f);
                    _myAnimator.SetLayerWeight(2, 0f);
                    _myAnimator.SetLayerWeight(3, 0f);
                    _myAnimator.SetLayerWeight(4, 1f);
                    _myAnimator.SetLayerWeight(5, 0f);
                    _myAnimator.SetLayerWeight(6, 0f);
                    break;
                case IOConstant.BoneLayerName:
                    _myAnimator.SetLayerWeight(0, 0f);
                    _myAnimator.SetLayerWeight(1, 0f);
                    _myAnimator.SetLayerWeight(2, 0f);
                    _myAnimator.SetLayerWeight(3, 0f);
                    _myAnimator.SetLayerWeight(4, 0f);
                    _myAnimator.SetLayerWeight(5, 1f);
                    _myAnimator.SetLayerWeight(6, 0f);
                    break;
                case IOConstant.MustacheLayerName:
                    _myAnimator.SetLayerWeight(0, 0f);
                    _myAnimator.SetLayerWeight(1, 0f);
                    _myAnimator.SetLayerWeight(2, 0f);
                    _myAnimator.SetLayerWeight(3, 0f);
                    _myAnimator.SetLayerWeight(4, 0f);
                    _myAnimator.SetLayerWeight(5, 0f);
                    _myAnimator.SetLayerWeight(6, 1f);

                    break;
                // Unrecognised names change no weights, so the Animator keeps whatever weights it
                // already had.
                default:
                    break;
            }
        }

        void Update()
        {
            if (!_isInitialize) return;

            // The damped SetFloat overload eases the parameter toward its target over about 0.1
            // seconds instead of jumping there, so sudden velocity changes blend smoothly.
            _myAnimator.SetFloat(Velocity, _velocityData.Velocity.magnitude, 0.1f, Time.deltaTime);
            // Speed follows the movement component's MoveSpeed with the same damping.
            _myAnimator.SetFloat(Speed, _moveSpeedData.MoveSpeed, 0.1f, Time.deltaTime);
        }
    }
}
