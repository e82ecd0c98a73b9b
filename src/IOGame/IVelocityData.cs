/*
 * Read-only contract exposing a single Vector3 velocity for other code to read.
 */
using UnityEngine;

namespace IOGame
{
    public interface IVelocityData
    {
        Vector3 Velocity { get; }
    }
}
