/*
 * Serializable pair holding one string key and its string value.
 */
using System;

namespace ElephantSDK
{
    [System.Serializable]
    public class MirrorData
    {
        public string key;
        public string value;
    }
}
