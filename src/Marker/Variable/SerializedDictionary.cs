/*
 * Lets a Dictionary survive Unity serialization by copying its entries into parallel key and value
 * lists before saving, and rebuilding the dictionary from those lists after loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Marker.Variable
{
    [Serializable]
    public class SerializedDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
    {
        [SerializeField]
        private List<TKey> keys = new List<TKey>();
        [SerializeField]
        private List<TValue> values = new List<TValue>();

        /// <summary>
        /// Existing list slots are overwritten in enumeration order and appended only when the
        /// lists are short, then the tail is trimmed: with 2 entries and 4 stored keys, slots 0 and
        /// 1 are rewritten and RemoveRange drops 2 items from index 2.
        /// </summary>
        public void OnBeforeSerialize()
        {
            int i = 0;
            foreach (var kvp in this)
            {
                if (i >= this.keys.Count)
                {
                    this.keys.Add(kvp.Key);
                }
                else
                {
                    this.keys[i] = kvp.Key;
                }

                if (i >= this.values.Count)
                {
                    this.values.Add(kvp.Value);
                }
                else
                {
                    this.values[i] = kvp.Value;
                }
                i++;
            }
            var totalCount = this.Count;
            this.keys.RemoveRange(totalCount, this.keys.Count - totalCount);
            this.values.RemoveRange(totalCount, this.values.Count - totalCount);
        }

        public void OnAfterDeserialize()
        {
            this.Clear();

            // Only pairs up to the length of the shorter list are restored, and a duplicate key
            // makes Add throw.
            int n = Mathf.Min(this.keys.Count, this.values.Count);
            for (int i = 0; i < n; ++i)
            {
                this.Add(this.keys[i], this.values[i]);
            }
        }
    }
}
