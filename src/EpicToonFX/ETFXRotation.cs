/*
 * Spins the GameObject each frame by rotateVector, read as Euler degrees per second, around its
 * own axes or the world axes depending on rotateSpace.
 */
using UnityEngine;

namespace EpicToonFX
{
    public class ETFXRotation : MonoBehaviour
    {
        [Header("Rotation per second")]
        public Vector3 rotateVector;
        public spaceEnum rotateSpace;

        public enum spaceEnum
        {
            Local,
            World
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (rotateSpace == spaceEnum.Local)
                transform.Rotate(rotateVector * Time.deltaTime);

            if (rotateSpace == spaceEnum.World)
                transform.Rotate(rotateVector * Time.deltaTime, Space.World);
        }
    }
}
