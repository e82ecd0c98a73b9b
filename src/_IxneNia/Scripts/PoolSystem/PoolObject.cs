using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace _IxneNia.Scripts.PoolSystem
{
    /// <summary>
    /// One pool: copies of a prefab component made ahead under the pool manager, handed out
    /// active and taken back hidden. An empty pool makes another copy.
    /// </summary>
    [Serializable]
    public class PoolObject
    {
        [SerializeField] private MonoBehaviour prefab;
        [SerializeField] private int count;

        private readonly Queue<MonoBehaviour> _hidden = new Queue<MonoBehaviour>();
        private Transform _parent;

        public Type Type => prefab.GetType();

        public void InitializeParentTransform(Transform parent)
        {
            _parent = parent;
        }

        public void Initialize()
        {
            for (var i = 0; i < count; i++) Hide(Object.Instantiate(prefab, _parent));
        }

        public T Get<T>() where T : MonoBehaviour
        {
            var obj = _hidden.Count > 0 ? _hidden.Dequeue() : Object.Instantiate(prefab, _parent);
            obj.gameObject.SetActive(true);
            return (T)obj;
        }

        public void Hide(MonoBehaviour obj)
        {
            obj.gameObject.SetActive(false);
            obj.transform.SetParent(_parent);
            _hidden.Enqueue(obj);
        }
    }
}
