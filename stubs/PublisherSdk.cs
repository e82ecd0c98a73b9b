// Stand-in for the publisher SDK's service facade: analytics hits print "[analytics]" lines, remote config answers from GAME_REMOTE_CONFIG or the caller's default, Adjust events print.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace IxneNia.Mono
{
    public class PublisherService
    {
        private static PublisherService _instance;
        public static PublisherService Instance => _instance ??= new PublisherService();
        public HitAnalytics HitAnalytics { get; } = new HitAnalytics();
        public RemoteConfig RemoteConfig { get; } = new RemoteConfig();
        public AdjustService Adjust { get; } = new AdjustService();

        static PublisherService() { Engine.OnReset += () => _instance = null; }
    }

    public class MarkerParams
    {
        public Dictionary<string, object> Parameters { get; } = new Dictionary<string, object>();
        public void AddParameter(string key, object value) => Parameters[key] = value;
        public override string ToString() => string.Join(" ", Parameters.Select(p => $"{p.Key}={p.Value}"));
    }

    public static class PublisherConstants { public const string Source = "Source"; }

    /// <summary>The SDK's record of the player's company-account follow; here nobody has followed.</summary>
    public class CompanyDataModel
    {
        public static CompanyDataModel Instance { get; } = new CompanyDataModel();
        public FollowingAccountModel followingFBAccountModel { get; } = new FollowingAccountModel();
    }

    public class FollowingAccountModel { public FollowData followData { get; } = new FollowData(); }
    public class FollowData { public bool video_view_rewarded { get; set; } }
    public static class AppConstants { public const string REMOTE_RATE_US_CLICKED_KEY = "rate_us_clicked"; }

    public class HitAnalytics
    {
        public void START_LEVEL(string level) => Engine.Write($"[analytics] start_level {level}");
        public void COMPLETE_LEVEL(string level) => Engine.Write($"[analytics] complete_level {level}");
        public void FAIL_LEVEL(string level) => Engine.Write($"[analytics] fail_level {level}");
        public void TrackActionEvent(string key, MarkerParams param, bool decreaseLevel, bool debug = false) =>
            Engine.Write($"[analytics] {key} {param}".TrimEnd());
    }

    public class AdjustService
    {
        /// <summary>
        /// Only the token is printed and the parameters are ignored, while the Adjust SDK sends the
        /// event with its parameters to Adjust.
        /// </summary>
        public void SendEvent(string token, Dictionary<string, string> parameters) => Engine.Write($"[analytics] adjust {token}");
    }

    /// <summary>
    /// Values come from the JSON object in the file named by GAME_REMOTE_CONFIG (read again on Fetch); a missing
    /// key reads as "" in RemoteData and as the type's zero in the getters.
    /// </summary>
    public class RemoteConfig
    {
        public RemoteData RemoteData { get; } = new RemoteData();

        public RemoteConfig() => Fetch();

        public void Fetch()
        {
            RemoteData.Clear();
            var path = Environment.GetEnvironmentVariable("GAME_REMOTE_CONFIG");
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return;
            foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
                RemoteData[p.Name] = p.Value.Type == JTokenType.String ? (object)p.Value.ToString() : p.Value.ToString(Newtonsoft.Json.Formatting.None);
        }

        private string Raw(string key) => RemoteData[key]?.ToString() ?? "";
        public string GetString(string key) => Raw(key);
        public long GetLong(string key) => long.TryParse(Raw(key), out var v) ? v : 0;
        public int GetInt(string key) => int.TryParse(Raw(key), out var v) ? v : 0;
        public float GetFloat(string key) => float.TryParse(Raw(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : 0;
        public bool GetBool(string key) => bool.TryParse(Raw(key), out var v) ? v : Raw(key) == "1";
    }

    public class RemoteData
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public object this[string key] { get => _values.TryGetValue(key, out var v) ? v : string.Empty; set => _values[key] = value; }
        public bool ContainsKey(string key) => _values.ContainsKey(key);
        internal void Clear() => _values.Clear();
    }
}
