/*
 * Hands out instances of a prefab loaded from Resources by the path in CloneName, which each
 * subclass sets in its constructor, and takes them back. Every Get first checks the static
 * CloneManager.CacheSystem flag. When the flag is off, it instantiates a fresh copy. When it is
 * on, it asks CloneCacheSystem's temporary cache for a hidden object under that name and
 * reactivates it, or else instantiates a new one and registers it in the temporary, event or
 * general cache, depending on the Get. The Clone property holds the latest object, which
 * DestroyClone hides, unparents and files back in the temporary cache, or destroys when caching is
 * off.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace _IxneNia.Scripts.InstantiateSystem
{
    /// <summary>
    /// Subclasses only set CloneName. One instance tracks one current object, so each Get reassigns
    /// Clone and the earlier object is no longer reachable through this instance.
    /// </summary>
    public abstract class CloneObject
    {
        /// <summary>
        /// Most recent object handed out. DestroyClone acts on it, and every Get compares its
        /// parent with the requested one.
        /// </summary>
        private GameObject Clone { get; set; }
        /// <summary>
        /// Resources path of the prefab, also used as the name in every CloneCacheSystem call. An
        /// unknown path makes the load return null, and the Get then throws.
        /// </summary>
        protected string CloneName { get; set; }
        /// <summary>
        /// Instance ID of Clone, recorded at each hand-out and passed along when the object is
        /// registered or returned to the temporary cache.
        /// </summary>
        private int CloneInstanceID { get; set; }

        /// <summary>
        /// Places the clone at pos, or at the parent's position when a parent is given, keeping the
        /// prefab's own rotation. After secondsToDestroy the clone is hidden (kept for reuse) when
        /// caching is on, else destroyed.
        /// </summary>
        public GameObject GetTimeDependentClone(Vector3 pos, float secondsToDestroy, Transform parent = null)
        {
            // Whether Clone is missing, under the same parent or under another one, both branches
            // run the same steps, so the result depends only on the cache flag, the cache lookup
            // and parent.
            if (Clone == null || Clone!.transform.parent == parent)
            {
                // Uncached mode makes a fresh copy on every call and never registers it with
                // CloneCacheSystem.
                if (CloneManager.CacheSystem == false)
                {
                    if (parent == null)
                    {
                        // Position comes from pos and rotation from the prefab asset.
                        Clone = GameObject.Instantiate(Resources.Load(CloneName) as GameObject, pos,
                            Resources.Load<GameObject>(CloneName)!.transform.rotation);
                        CloneInstanceID = Clone.GetInstanceID();
                    }

                    else
                    {
                        // With a parent, pos is ignored and the copy is placed at the parent's
                        // world position as its child.
                        Clone = GameObject.Instantiate(Resources.Load(CloneName) as GameObject,
                            parent.position, Resources.Load<GameObject>(CloneName)!.transform.rotation, parent);
                        CloneInstanceID = Clone.GetInstanceID();
                    }
                }
                else
                {
                    // The lookup is by CloneName in the temporary cache, where this Get registers
                    // new objects and DestroyClone returns released ones.
                    var obj = CloneCacheSystem.GetCachedTemporaryObject(CloneName);
                    // A new copy is made when there is no entry, its instance ID is 0, or the
                    // stored object is still active in the hierarchy and therefore taken. Only an
                    // inactive stored object is reused.
                    if (obj.cachedObject == null || obj.instanceID == 0 || obj.cachedObject.activeInHierarchy)
                    {
                        if (parent == null)
                        {
                            Clone = GameObject.Instantiate(Resources.Load(CloneName) as GameObject, pos,
                                Resources.Load<GameObject>(CloneName)!.transform.rotation);
                            CloneInstanceID = Clone.GetInstanceID();
                        }
                        else
                        {
                            Clone = GameObject.Instantiate(Resources.Load(CloneName) as GameObject, parent.position,
                                Resources.Load<GameObject>(CloneName)!.transform.rotation, parent);
                            CloneInstanceID = Clone.GetInstanceID();
                        }
                        // Registers the new copy with its spawn position, so once the delayed call
                        // hides it, a later Get can reuse it.
                        CloneCacheSystem.AddTemporaryCachedObject(CloneName, Clone, CloneInstanceID, pos);
                    }
                    else
                    {
                        // Reuse path: the hidden object is moved, reparented if needed, and
                        // reactivated.
                        switch (parent == null)
                        {
                            case true:
                                obj.cachedObject.transform.position = pos;
                                Clone = obj.cachedObject;
                                break;
                            case false:
                                obj.cachedObject.transform.position = parent.position;
                                Clone = obj.cachedObject;
                                // SetParent keeps the world position, so the object stays at the
                                // parent.position set just above.
                                Clone.transform.SetParent(parent);
                                break;
                        }

                        // Activation makes activeInHierarchy true, so the entry counts as taken.
                        // Under an inactive parent it stays false, and the next Get can return
                        // this same object again.
                        Clone.SetActive(true);
                        CloneInstanceID = Clone.GetInstanceID();
                    }
                }
            }
            else if (Clone!.transform.parent != parent)
            {
                if (CloneManager.CacheSystem == false)
                {
                    if (parent == null)
                    {
                        Clone = GameObject.Instantiate(Resources.Load(CloneName) as GameObject, pos,
                            Resources.Load<GameObject>(CloneName)!.transform.rotation);
                        CloneInstanceID = Clone.GetInstanceID();
                    }
                    else
                    {
                        Clone = GameObject.Instantiate(Resources.Load(CloneName) as GameObject, parent.position,
                            Resources.Load<GameObject>(CloneName)!.transform.rotation, parent);
                        CloneInstanceID = Clone.GetInstanceID();
                    }
                }
                else
                {
                    var obj = CloneCacheSystem.GetCachedTemporaryObject(CloneName);
                    if (obj.cachedObject == null || obj.instanceID == 0 || obj.cachedObject.activeInHierarchy)
                    {
                        if (parent == null)
                        {
                            Clone = GameObject.Instantiate(Resources.Load(CloneName) as GameObject, pos,
                                Resources.Load<GameObject>(CloneName)!.transform.rotation);
                            CloneInstanceID = Clone.GetInstanceID();
                        }
                        else
                        {
                            Clone = GameObject.Instantiate(Resources.Load(CloneName) as GameObject, parent.position,
                                Resources.Load<GameObject>(CloneName)!.transform.rotation, parent);
                            CloneInstanceID = Clone.GetInstanceID();
                        }

                        // As above, the new copy enters the temporary cache at pos.
                        CloneCacheSystem.AddTemporaryCachedObject(CloneName, Clone, CloneInstanceID, pos);
                    }
                    else
                    {
                        switch (parent == null)
                        {
                            case true:
                                obj.cachedObject.transform.position = pos;
                                Clone = obj.cachedObject;
                                break;
                            case false:
                                obj.cachedObject.transform.position = parent.position;
                                Clone = obj.cachedObject;
                                Clone.transform.SetParent(parent);
                                break;
                        }
                        
                        Clone.SetActive(true);
                        CloneInstanceID = Clone.GetInstanceID();
                    }
                }
            }

            // Captured in a local so the timer releases this object even if a later Get reassigns
            // Clone.
            var clone = Clone;
            // DOTween delayed call, with the delay given in seconds.
            DOVirtual.DelayedCall(secondsToDestroy, () =>
            {
                // Unity's overloaded null check also catches an object destroyed in the meantime,
                // for example along with its parent, and the callback then does nothing.
                if (clone == null) return;
                // The flag is read when the timer fires, not when the clone was handed out.
                if (CloneManager.CacheSystem) clone.SetActive(false);
                else GameObject.Destroy(clone);
            });
            return Clone;
        }
        /// <summary>
        /// Hands out an object that DestroyClone later releases, and takes no position. A fresh
        /// copy without a parent keeps the prefab's own position and rotation, and a reused one
        /// stays where it was hidden.
        /// </summary>
        public GameObject GetEventDependentClone(Transform parent = null)
        {
            if (Clone == null || Clone!.transform.parent == parent)
            {
                if (CloneManager.CacheSystem == false)
                {
                    if (parent == null)
                    {
                        Clone = GameObject.Instantiate(Resources.Load(CloneName) as GameObject);
                        CloneInstanceID = Clone.GetInstanceID();
                    }
                    else
                    {
                        Clone = GameObject.Instantiate(Resources.Load(CloneName) as GameObject, parent.position,
                            Resources.Load<GameObject>(CloneName)!.transform.rotation, parent);
                        CloneInstanceID = Clone.GetInstanceID();
                    }
                }
                else
                {
                    // Reuse still comes from the temporary cache, although new copies from this
                    // Get go into the event cache.
                    var obj = CloneCacheSystem.GetCachedTemporaryObject(CloneName);
                    if (obj.cachedObject == null || obj.instanceID == 0 || obj.cachedObject.activeInHierarchy)
                    {
                        if (parent == null)
                        {
                            Clone = GameObject.Instantiate(Resources.Load<GameObject>(CloneName));
                            CloneInstanceID = Clone.GetInstanceID();
                        }
                        else
                        {
                            Clone = GameObject.Instantiate(Resources.Load<GameObject>(CloneName), parent.position,
                                Resources.Load<GameObject>(CloneName)!.transform.rotation, parent);
                            CloneInstanceID = Clone.GetInstanceID();
                        }
                        // The entry stays in the event cache until DestroyClone removes it by
                        // name.
                        CloneCacheSystem.AddEventCachedObject(CloneName, Clone, CloneInstanceID);
                    }
                    else
                    {
                        switch (parent == null)
                        {
                            case true:
                                Clone = obj.cachedObject;
                                break;
                            case false:
                                Clone = obj.cachedObject;
                                // The world position is kept, so a reused object is not moved to
                                // the parent the way a fresh copy is.
                                Clone.transform.SetParent(parent);
                                break;
                        }

                        Clone.SetActive(true);
                        CloneInstanceID = Clone.GetInstanceID();
                    }
                }
            }
            else if (Clone!.transform.parent != parent)
            {
                if (CloneManager.CacheSystem == false)
                {
                    if (parent == null)
                    {
                        Clone = GameObject.Instantiate(Resources.Load(CloneName) as GameObject);
                        CloneInstanceID = Clone.GetInstanceID();
                    }
                    else
                    {
                        Clone = GameObject.Instantiate(Resources.Load(CloneName) as GameObject, parent.position,
                            Resources.Load<GameObject>(CloneName)!.transform.rotation, parent);
                        CloneInstanceID = Clone.GetInstanceID();
                    }
                }
                else
                {
                    var obj = CloneCacheSystem.GetCachedTemporaryObject(CloneName);
                    if (obj.cachedObject == null || obj.instanceID == 0 || obj.cachedObject.activeInHierarchy)
                    {
                        if (parent == null)
                        {
                            Clone = GameObject.Instantiate(Resources.Load<GameObject>(CloneName));
                            CloneInstanceID = Clone.GetInstanceID();
                        }
                        else
                        {
                            Clone = GameObject.Instantiate(Resources.Load<GameObject>(CloneName), parent.position,
                                Resources.Load<GameObject>(CloneName)!.transform.rotation, parent);
                            CloneInstanceID = Clone.GetInstanceID();
                        }

                        CloneCacheSystem.AddEventCachedObject(CloneName, Clone, CloneInstanceID);
                    }
                    else
                    {
                        switch (parent == null)
                        {
                            case true:
                                Clone = obj.cachedObject;
                                break;
                            case false:
                                Clone = obj.cachedObject;
                                Clone.transform.SetParent(parent);
                                break;
                        }

                        Clone.SetActive(true);
                        CloneInstanceID = Clone.GetInstanceID();
                    }
                }
            }

            return Clone;
        }
        /// <summary>
        /// Like GetEventDependentClone, but new copies are registered in the general cache. No
        /// timer or event releases them; only an explicit DestroyClone call does.
        /// </summary>
        public GameObject GetFreeClone(Transform parent = null)
        {
            if (Clone == null || Clone!.transform.parent == parent)
            {
                if (CloneManager.CacheSystem == false)
                {
                    if (parent == null)
                    {
                        Clone = GameObject.Instantiate(Resources.Load(CloneName) as GameObject);
                        CloneInstanceID = Clone.GetInstanceID();
                    }
                    else
                    {
                        Clone = GameObject.Instantiate(Resources.Load(CloneName) as GameObject, parent.position,
                            Resources.Load<GameObject>(CloneName)!.transform.rotation, parent);
                        CloneInstanceID = Clone.GetInstanceID();
                    }
                }
                else
                {
                    // Also looks in the temporary cache, where released objects of every Get end
                    // up.
                    var obj = CloneCacheSystem.GetCachedTemporaryObject(CloneName);
                    if (obj.cachedObject == null || obj.instanceID == 0 || obj.cachedObject.activeInHierarchy)
                    {
                        if (parent == null)
                        {
                            Clone = GameObject.Instantiate(Resources.Load<GameObject>(CloneName));
                            CloneInstanceID = Clone.GetInstanceID();
                        }
                        else
                        {
                            Clone = GameObject.Instantiate(Resources.Load<GameObject>(CloneName), parent.position,
                                Resources.Load<GameObject>(CloneName)!.transform.rotation, parent);
                            CloneInstanceID = Clone.GetInstanceID();
                        }
                        CloneCacheSystem.AddCachedObject(CloneName, Clone, CloneInstanceID);
                    }
                    else
                    {
                        switch (parent == null)
                        {
                            case true:
                                Clone = obj.cachedObject;
                                break;
                            case false:
                                Clone = obj.cachedObject;
                                Clone.transform.SetParent(parent);
                                break;
                        }

                        Clone.SetActive(true);
                        CloneInstanceID = Clone.GetInstanceID();
                    }
                }
            }
            else if (Clone!.transform.parent != parent)
            {
                if (CloneManager.CacheSystem == false)
                {
                    if (parent == null)
                    {
                        Clone = GameObject.Instantiate(Resources.Load(CloneName) as GameObject);
                        CloneInstanceID = Clone.GetInstanceID();
                    }
                    else
                    {
                        Clone = GameObject.Instantiate(Resources.Load(CloneName) as GameObject, parent.position,
                            Resources.Load<GameObject>(CloneName)!.transform.rotation, parent);
                        CloneInstanceID = Clone.GetInstanceID();
                    }
                }
                else
                {
                    var obj = CloneCacheSystem.GetCachedTemporaryObject(CloneName);
                    if (obj.cachedObject == null || obj.instanceID == 0 || obj.cachedObject.activeInHierarchy)
                    {
                        if (parent == null)
                        {
                            Clone = GameObject.Instantiate(Resources.Load<GameObject>(CloneName));
                            CloneInstanceID = Clone.GetInstanceID();
                        }
                        else
                        {
                            Clone = GameObject.Instantiate(Resources.Load<GameObject>(CloneName), parent.position,
                                Resources.Load<GameObject>(CloneName)!.transform.rotation, parent);
                            CloneInstanceID = Clone.GetInstanceID();
                        }

                        CloneCacheSystem.AddCachedObject(CloneName, Clone, CloneInstanceID);
                    }
                    else
                    {
                        switch (parent == null)
                        {
                            case true:
                                Clone = obj.cachedObject; 
                                break;
                            case false:
                                Clone = obj.cachedObject;
                                Clone.transform.SetParent(parent);
                                break;
                        }

                        Clone.SetActive(true);
                        CloneInstanceID = Clone.GetInstanceID();
                    }
                }
            }

            return Clone;
        }

        /// <summary>
        /// Matches EventHandler so it can subscribe to events directly. With caching on, the clone
        /// is hidden, unparented, its name removed from the event and general caches, and it is kept
        /// in the temporary cache that every Get looks up, so the next Get reuses it.
        /// </summary>
        public void DestroyClone(object sender, EventArgs args)
        {
            // Only the current Clone is destroyed, at the end of the frame as Unity's Destroy
            // does, and the reference is left in place.
            if (CloneManager.CacheSystem == false)
            {
                GameObject.Destroy(Clone);
            }
            else
            {
                // Either nothing has been handed out yet or the object was already destroyed.
                if (Clone == null) return;
                Clone.SetActive(false);
                // Detaching means that destroying the former parent does not take the cached
                // object with it.
                Clone.transform.SetParent(null);
                CloneCacheSystem.RemoveEventCachedObject(CloneName);
                // Stores the object with its current position. The next Get of any kind finds it
                // inactive and reuses it without moving it, except the timed Get, which moves it.
                CloneCacheSystem.AddTemporaryCachedObject(CloneName, Clone, CloneInstanceID, Clone.transform.position);
                // Together with the removal above, this leaves only the temporary cache listing
                // the object.
                CloneCacheSystem.RemoveCachedObject(CloneName);
            }
        }

        /// <summary>
        /// Overload matching EventHandler&lt;int&gt;, where the int is the instance ID of the
        /// object to release.
        /// </summary>
        public void DestroyClone(object sender, int instanceID)
        {
            if (CloneManager.CacheSystem == false)
            {
                // Without caching, the ID is not compared and the current Clone is destroyed.
                GameObject.Destroy(Clone);
            }
            else
            {
                if(Clone == null) return;
                // Any other ID leaves the object untouched; for example, the ID of a different
                // copy of the same prefab does nothing.
                if (Clone!.GetInstanceID() == instanceID)
                {
                    Clone.SetActive(false);
                    Clone.transform.SetParent(null);
                    CloneCacheSystem.RemoveEventCachedObject(CloneName);
                    CloneCacheSystem.AddTemporaryCachedObject(CloneName, Clone, CloneInstanceID, Clone.transform.position);
                    CloneCacheSystem.RemoveCachedObject(CloneName);
                }
            }
        }
    }
}
