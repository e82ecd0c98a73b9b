/*
 * Holds a list of PoolObject entries, each matched by its Type, and routes typed get and hide
 * requests to the matching entry. Initialize must run first, because it gives each entry this
 * transform as parent and initializes that entry.
 */
using System.Collections.Generic;
using _IxneNia.Scripts.Interfaces;
using _IxneNia.Scripts.PoolSystem;
using UnityEngine;

namespace _IxneNia.Scripts.Managers
{
    public class PoolManager : MonoBehaviour,IInitializable
    {
        [SerializeField] private List<PoolObject> poolObjectList;
        private Transform _transform;
        
        public void Initialize()
        {
            _transform = transform;
            SpawnObjects();   
        }

        private void SpawnObjects()
        {
            foreach (var poolObject in poolObjectList)
            {
                poolObject.InitializeParentTransform(_transform);
                poolObject.Initialize();
            }
        }
        

        public T GetObject<T>() where T: MonoBehaviour
        {
            // Find returns the first entry whose Type equals T exactly, so an entry for a base
            // class does not serve a subclass; with no match the result is null.
            var found = poolObjectList.Find(o => o.Type == typeof(T));
            return found?.Get<T>();
        }

        public void HideObject<T>(T obj) where T:MonoBehaviour
        {
            var found = poolObjectList.Find(o => o.Type == typeof(T));
            // Hiding an object that has no matching entry does nothing.
            found?.Hide(obj);
        }
    }
}
