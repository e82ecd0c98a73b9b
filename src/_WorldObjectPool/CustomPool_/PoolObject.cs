using UnityEngine;

namespace _WorldObjectPool.CustomPool_
{
    /// <summary>
    /// Marks an object the world-object pool takes back when it is done with.
    /// </summary>
    public class PoolObject : MonoBehaviour
    {
    }
}
