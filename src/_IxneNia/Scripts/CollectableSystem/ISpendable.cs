/*
 * Extends ICollectable with spending, either directly or toward a Transform, and adds an
 * OnSpendComplete event with its firing method.
 */
using UnityEngine;
using System;

namespace _IxneNia.Scripts.CollectableSystem
{
    public interface ISpendable : ICollectable
    {
        event EventHandler OnSpendComplete;

        void SpendToTarget(Transform target);
        void Spend();
        void FireOnSpendComplete();
    }
}
