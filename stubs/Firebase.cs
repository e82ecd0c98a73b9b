// Stand-in for Firebase Analytics: each logged event prints one "[analytics]" line.
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; }
        public object Value { get; }
        public Parameter(string name, long value) { Name = name; Value = value; }
        public Parameter(string name, double value) { Name = name; Value = value; }
        public Parameter(string name, string value) { Name = name; Value = value; }
        public override string ToString() => $"{Name}={Value}";
    }

    public static class FirebaseAnalytics
    {
        public const string EventLevelUp = "level_up";
        public const string ParameterLevel = "level";
        /// <summary>
        /// Each LogEvent here only prints a line, while the Firebase SDK records the event and
        /// uploads it to Analytics.
        /// </summary>
        public static void LogEvent(string name) => UnityEngine.Engine.Write($"[analytics] {name}");
        public static void LogEvent(string name, params Parameter[] parameters) =>
            UnityEngine.Engine.Write($"[analytics] {name} {string.Join(" ", parameters.Select(p => p.ToString()))}");
        public static void LogEvent(string name, string parameter, string value) => UnityEngine.Engine.Write($"[analytics] {name} {parameter}={value}");
    }
}
