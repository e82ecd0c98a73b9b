/*
 * Adds list helpers for random picking and removal, in-place shuffling, insertion at a position or
 * next to an existing item, iteration and debug printing, with randomness from UnityEngine.Random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _IxneNia.Scripts.Extensions
{
   public static class ListExtensions
    {
        /// <summary>
        /// The integer Random.Range excludes its upper bound, so the index is always in 0..Count-1;
        /// an empty list makes the index access throw.
        /// </summary>
        public static T MrRandomItem<T>(this List<T> list)
            => list[Random.Range(0, list.Count)];

        public static T MrRandomItemRemove<T>(this List<T> list)
        {
            var randomNum = Random.Range(0, list.Count);
            var item = list[randomNum];
            list.RemoveAt(randomNum);
            return item;
        }

        /// <summary>
        /// Fisher–Yates shuffle: n walks down from the end, and each slot swaps with a random slot
        /// at or before it. For example, with 3 items, n=2 picks k in 0..2 and then n=1 picks k in
        /// 0..1.
        /// </summary>
        public static void MrShuffle<T>(this List<T> list)
        {
            int n = list.Count;
            while (n > 1)
            {
                n--;
                int k = Random.Range(0, n + 1);
                var value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

        public static void MrAddToFront<T>(this List<T> list, T item)
        {
            list.Insert(0,item);
        }

        /// <summary>
        /// With duplicates, the first match is used; if item is absent, IndexOf returns -1 and
        /// Insert throws ArgumentOutOfRangeException.
        /// </summary>
        public static void MrAddBeforeOf<T>(this List<T> list, T item, T newItem)
        {
            var index=list.IndexOf(item);
            list.Insert(index,newItem);
        }

        /// <summary>
        /// Inserts at the first match plus one, so an absent item gives index -1+1=0 and newItem
        /// goes to the front.
        /// </summary>
        public static void MrAddAfterOf<T>(this List<T> list, T item, T newItem)
        {
            list.Insert(list.IndexOf(item)+1,newItem);
        }

        /// <summary>
        /// Accepts any IEnumerable, not only lists, and runs the action in enumeration order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items) action(item);
        }

        public static void MrPrintList<T>(this List<T> list, string log = "")
        {
            // For a list of a and b with log "x", this prints "List Count x:2 a,b," with a
            // trailing comma.
            var toPrint = "List Count " + log + ":" + list.Count + " ";
            foreach (T item in list)
            {
                toPrint += item.ToString() + ",";
            } 
            Debug.Log(toPrint);
        }
    }
}
