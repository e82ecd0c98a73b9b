/*
 * Extensions that overwrite a number in place through ref with a UnityEngine.Random value, plus a
 * helper that returns a random enum member.
 */
using System.Security.Cryptography;
using UnityEngine;


namespace IxneNia.Scripts.Extensions
{
    public static class RandomExtension
    {
        /// <summary>
        /// The integer Range excludes its maximum, so isIncludeV2 adds one: v1=1, v2=6 yields 1 to
        /// 6, and false yields 1 to 5.
        /// </summary>
        public static void MrGetRandomInt(this ref int currentNumber, int v1, int v2, bool isIncludeV2 = true) { currentNumber = Random.Range(v1, isIncludeV2 ? v2 + 1 : v2); }
        public static void MrGetRandomFloat(this ref float currentNumber, float v1, float v2) { currentNumber = Random.Range(v1, v2); }
        public static T MrGetRandomEnum<T>() { var values = System.Enum.GetValues(typeof(T)); return (T)values.GetValue(Random.Range(0, values.Length)); }
    }
}
