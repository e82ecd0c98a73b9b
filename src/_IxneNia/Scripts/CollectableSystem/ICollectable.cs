/*
 * Collectable contract: collect directly or toward a Transform, with an OnCollectComplete event
 * raised by FireOnCollectComplete.
 */
using System;
using UnityEngine;

namespace _IxneNia.Scripts.CollectableSystem
{
    public interface ICollectable
    {
        event EventHandler OnCollectComplete;
        void CollectToTarget(Transform target);
        void Collect();
        void FireOnCollectComplete();
    }
}
