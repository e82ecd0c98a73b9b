/*
 * Exercises the clone system once at startup. Start creates two samples, takes a free clone from
 * the second, wires each sample's DestroyClone to a local event, then raises both events. The
 * plain event releases the first sample's Clone, which no Get has filled, so in cached mode that
 * call returns at once. The by-ID event passes the free clone's own ID, so its release runs. Every
 * object held in CloneCacheSystem's three caches is then destroyed.
 */
using System;
using _IxneNia.Scripts.InstantiateSystem.Samples;
using UnityEngine;

namespace _IxneNia.Scripts.InstantiateSystem.Tester
{
    public class InstantiateTester : MonoBehaviour
    {
        public event EventHandler OnDestroyClone;
        public event EventHandler<int> OnDestroyCloneById;

        private GameObject _clone3GameObject;
        
        private void Start()
        {
            var clone = new SampleCloneObject();

            var clone3 = new SampleCloneObject2();
            _clone3GameObject = clone3.GetFreeClone();

            OnDestroyClone += clone.DestroyClone;
            OnDestroyCloneById += clone3.DestroyClone;

            FireOnDestroyClone();
            FireOnDestroyCloneById(this, _clone3GameObject.GetInstanceID());

            // Runs right after the releases, so objects just moved into the temporary cache are
            // destroyed too.
            DestroyCachedObject();
        }

        private void FireOnDestroyClone() => OnDestroyClone?.Invoke(this, EventArgs.Empty);
        private void FireOnDestroyCloneById(object sender, int instanceID) => OnDestroyCloneById?.Invoke(this, instanceID);
        
        private void DestroyCachedObject()
        {
            foreach (var cached in CloneCacheSystem.CachedObjects)
            {
                GameObject.Destroy(cached.Value.cachedObject);
            }

            foreach (var eventCached in CloneCacheSystem.CachedEventObjects)
            {
                GameObject.Destroy(eventCached.Value.cachedObject);
            }
            
            foreach (var temporaryCached in CloneCacheSystem.CachedTemporaryObjects)
            {
                GameObject.Destroy(temporaryCached.Value.cachedObject);
            }
        }
    }
}
