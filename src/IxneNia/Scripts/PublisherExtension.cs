/*
 * Reads typed remote config values through a per-key cache. Each getter returns the given default
 * when the service or its config is missing. Otherwise it writes the default into the raw remote
 * data when the stored string is empty, then reads the typed value and keeps it in a static
 * dictionary for later calls. Each type has its own dictionary and its own marker for a key not
 * yet read, so the first read of a key that is not a marker decides what later calls return.
 * Nothing in this class clears the caches.
 */
using System.Collections.Generic;
using IxneNia.Mono;
using UnityEngine;

namespace IxneNia.Scripts
{
    public static class PublisherExtension
    {
        #region Variables

        /// <summary>
        /// These static caches are keyed by remote config key and shared by every caller for as
        /// long as the static class lives.
        /// </summary>
        private static Dictionary<string, string> _remoteStringDict = new Dictionary<string, string>();
        private static Dictionary<string, float> _remoteFloatDict = new Dictionary<string, float>();
        private static Dictionary<string, int> _remoteIntDict = new Dictionary<string, int>();
        private static Dictionary<string, bool> _remoteBoolDict = new Dictionary<string, bool>();
        private static Dictionary<string, long> _remoteLongDict = new Dictionary<string, long>();

        #endregion

        #region Methods

        public static string GetRemoteString(string key, string defaultValue)
        {
            if (PublisherService.Instance == null) return defaultValue;

            if (PublisherService.Instance.RemoteConfig == null) return defaultValue;

            // An empty raw entry is replaced with the default's text, so that key holds the
            // default from then on, before any typed read.
            if (PublisherService.Instance.RemoteConfig.RemoteData[key].Equals(string.Empty))
            {
                PublisherService.Instance.RemoteConfig.RemoteData[key] = defaultValue;
            }

            if (_remoteStringDict.ContainsKey(key) == false)
            {
                // "NOT_SET" marks an unread key, so a remote string that is literally "NOT_SET" is
                // read again on every call.
                _remoteStringDict.Add(key, "NOT_SET");
            }

            var dict = _remoteStringDict;

            if (dict[key].Equals("NOT_SET"))
            {
                dict[key] = PublisherService.Instance.RemoteConfig.GetString(key);
            }

            return dict[key];
        }

        public static float GetRemoteFloat(string key, float defaultValue)
        {
            if (PublisherService.Instance == null) return defaultValue;

            if (PublisherService.Instance.RemoteConfig == null) return defaultValue;

            if (PublisherService.Instance.RemoteConfig.RemoteData[key].Equals(string.Empty))
            {
                PublisherService.Instance.RemoteConfig.RemoteData[key] = defaultValue.ToString();
            }

            if (_remoteFloatDict.ContainsKey(key) == false)
            {
                // -1 marks an unread key, and any negative float counts as unread: a negative
                // remote value is fetched again on every call, while a non-negative one stays
                // cached.
                _remoteFloatDict.Add(key, -1);
            }

            var dict = _remoteFloatDict;

            if (dict[key] < 0)
            {
                dict[key] = PublisherService.Instance.RemoteConfig.GetFloat(key);
            }

            return dict[key];
        }

        public static int GetRemoteInt(string key, int defaultValue)
        {
            if (PublisherService.Instance == null) return defaultValue;

            if (PublisherService.Instance.RemoteConfig == null) return defaultValue;

            if (PublisherService.Instance.RemoteConfig.RemoteData[key].Equals(string.Empty))
            {
                PublisherService.Instance.RemoteConfig.RemoteData[key] = defaultValue.ToString();
            }

            if (_remoteIntDict.ContainsKey(key) == false)
            {
                // int.MinValue marks an unread key; only a remote value equal to it is read again
                // later.
                _remoteIntDict.Add(key, int.MinValue);
            }

            var dict = _remoteIntDict;

            if (dict[key] == int.MinValue)
            {
                dict[key] = PublisherService.Instance.RemoteConfig.GetInt(key);
            }

            return dict[key];
        }

        public static long GetRemoteLong(string key, long defaultValue)
        {
            if (PublisherService.Instance == null) return defaultValue;

            if (PublisherService.Instance.RemoteConfig == null) return defaultValue;

            if (PublisherService.Instance.RemoteConfig.RemoteData[key].Equals(string.Empty))
            {
                PublisherService.Instance.RemoteConfig.RemoteData[key] = defaultValue.ToString();
            }

            if (_remoteLongDict.ContainsKey(key) == false)
            {
                // As with floats, any negative long is treated as unread and fetched again on each
                // call.
                _remoteLongDict.Add(key, -1);
            }

            var dict = _remoteLongDict;

            if (dict[key] < 0L)
            {
                dict[key] = PublisherService.Instance.RemoteConfig.GetLong(key);
            }

            return dict[key];
        }

        public static bool GetRemoteBool(string key, bool defaultValue)
        {
            if (PublisherService.Instance == null) return defaultValue;

            if (PublisherService.Instance.RemoteConfig == null) return defaultValue;

            if (PublisherService.Instance.RemoteConfig.RemoteData[key].Equals(string.Empty))
            {
                PublisherService.Instance.RemoteConfig.RemoteData[key] = defaultValue.ToString();
            }

            if (_remoteBoolDict.ContainsKey(key) == false)
            {
                _remoteBoolDict.Add(key, false);
            }

            var dict = _remoteBoolDict;

            // The key was added just above, so this branch always runs: bools are read again on
            // every call and never served from the cache.
            if (dict.ContainsKey(key))
            {
                dict[key] = PublisherService.Instance.RemoteConfig.GetBool(key);
            }
            else
            {
                dict.Add(key, PublisherService.Instance.RemoteConfig.GetBool(key));
            }

            return dict[key];
        }

        #endregion


    }
}
