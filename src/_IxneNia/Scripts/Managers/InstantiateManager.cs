/*
 * Instantiates prefabs by name from an inspector list and tracks each clone by instance ID, so a
 * clone can be destroyed later, alone or with all the others. Awake builds the name lookup. Each
 * GetClone checks the name, instantiates the prefab under an optional parent and records the
 * clone. Timed destruction uses a DOTween tween to scale the clone to zero and destroys it when
 * the tween completes.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace _IxneNia.Scripts.Managers
{
    public class InstantiateManager : MonoBehaviour
    {
        [SerializeField] List<GameObject> prefabs;

        private Dictionary<string, GameObject> PrefabDict { get; } = new();
        private Dictionary<string, Object> MonoDict { get; } = new();
        /// <summary>
        /// Keyed by each clone's GetInstanceID, which is the value callers pass to
        /// DestroyClone(int).
        /// </summary>
        private readonly Dictionary<int, GameObject> _clonedObjectDict = new();

        private void Awake() => PopulatePrefabDict();

        public GameObject GetClone(string prefabName, bool destroyInTime, float timeToDestroy = 0,
            Transform parent = null)
        {
            if (IsPrefabKeyIsNull(prefabName))
            {
                Debug.LogError("don't found prefab key : " + prefabName);
                return null;
            }

            var t = Instantiate(PrefabDict[prefabName], parent);
            _clonedObjectDict[t.GetInstanceID()] = t;

            // With destroyInTime set, the clone is still returned and tracked while it shrinks
            // over timeToDestroy seconds.
            if (destroyInTime is true)
            {
                DestroyClone(t , timeToDestroy);
                
            }

            return t;
        }
        
        public GameObject GetClone(string prefabName, Transform parent)
        {
            if (IsPrefabKeyIsNull(prefabName))
            {
                Debug.LogError("don't found prefab key : " + prefabName);
                return null;
            }

            var clone = Instantiate(PrefabDict[prefabName], parent);
            _clonedObjectDict[clone.GetInstanceID()] = clone;
            return clone;
        }

        private void DestroyClone(GameObject clone , float destroyTime)
        {
            clone.transform.DOScale(0, destroyTime)
                .OnComplete(() => Destroy(clone));
        }

        bool IsPrefabKeyIsNull(string key)
        {
            // True when the name is unknown or its list entry is null; both GetClone overloads
            // then log an error and return null.
            return PrefabDict.ContainsKey(key) == false || PrefabDict[key] == null;
        }

        public void DestroyClone(int instanceID)
        {
            // The ID must be in the dictionary, or the indexer throws KeyNotFoundException.
            Destroy(_clonedObjectDict[instanceID]);
            _clonedObjectDict.Remove ( instanceID );
        }

        public void DestroyAllClones()
        {
            // ToList copies the values first, so destruction runs over a snapshot before the
            // dictionary is cleared.
            _clonedObjectDict.Values.ToList().ForEach(Destroy);
            _clonedObjectDict.Clear();
        }

        void PopulatePrefabDict()
        {
            // Keys are prefab names. Two prefabs with the same name make Add throw
            // ArgumentException, and a null entry fails when its name is read.
            foreach (var prefab in prefabs) PrefabDict.Add(prefab!.name, prefab);
        }
    }
}
