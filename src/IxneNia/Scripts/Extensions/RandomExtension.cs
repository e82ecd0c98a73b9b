using System.Security.Cryptography;
using UnityEngine;


namespace IxneNia.Scripts.Extensions
{
    public static class RandomExtension
    {
        /// <summary>
        /// The ref receiver lets these extensions write a new value back into the caller's variable
        /// instead of returning it.
        /// </summary>
        public static void MrGetRandomInt(this ref int currentNumber, int v1, int v2, bool isIncludeV2 = true) { }
        public static void MrGetRandomFloat(this ref float currentNumber, float v1, float v2) { }
        public static T MrGetRandomEnum<T>() { return default; }
    }
}
