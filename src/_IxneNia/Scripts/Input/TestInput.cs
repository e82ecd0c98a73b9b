/*
 * Logs "Click" on each touch start from InputManager, subscribing while enabled and unsubscribing
 * when disabled.
 */
using _IxneNia.Scripts.Managers;
using UnityEngine;
using UnityEngine.Serialization;

namespace _IxneNia.Scripts.Input
{
    public class TestInput : MonoBehaviour
    {
        private InputManager _inputManager;
        [FormerlySerializedAs("camera")] [SerializeField] private Camera _camera;

        private void Awake()
        {
            // The manager is cached in Awake, which runs before OnEnable, so the subscription in
            // OnEnable can use it.
            _inputManager = InputManager.Instance;
        }

        private void OnEnable()
        {
            _inputManager.OnStartTouch += MoveWithInput;
        }

        private void OnDisable()
        {
            _inputManager.OnStartTouch -= MoveWithInput;
        }

        private void MoveWithInput(object sender, TouchEventArgs touchEventArgs)
        {   
            print("Click");
        }
    }
}
