/// <summary>
/// Extension methods that write any object or string to the Unity console as a log, warning or
/// error. A call can attach a context object, tint the text with a rich-text color, and pause the
/// editor afterward. Every overload hands its arguments to Log, which does nothing outside
/// development builds and otherwise picks the Unity call from the log type. The color overloads
/// first wrap the message with Paint, so the tag becomes part of the logged text. No state is kept
/// between calls.
/// </summary>
public static class DebugTool
{
    /// <summary>
    /// Logs at plain Log level, and content is passed as Unity's context object for the console
    /// entry.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.Object content, bool editorPause = false) => Log(obj, content, UnityEngine.LogType.Log, editorPause);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, bool editorPause = false) => Log(obj, null, UnityEngine.LogType.Log, editorPause);

    /// <summary>
    /// Takes a log type but no pause flag, so the editor never pauses from this overload.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.Object content, UnityEngine.LogType logType) => Log(obj, content, logType, false);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.LogType logType) => Log(obj, null, logType, false);

    /// <summary>
    /// A three-argument call with content and log type binds to the overload above, since C#
    /// prefers the candidate that needs no default value, so this one is chosen only when
    /// editorPause is written out.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.Object content, UnityEngine.LogType logType, bool editorPause = false) => Log(obj, content, logType, editorPause);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.LogType logType, bool editorPause = false) => Log(obj, null, logType, editorPause);

    /// <summary>
    /// Paint builds the tagged string from the object's text form before Log runs, so the color
    /// markup is applied even when logging is off.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.Color color, bool editorPause = false) => Log(Paint(obj, color), null, UnityEngine.LogType.Log, editorPause);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.Color color, UnityEngine.LogType logType) => Log(Paint(obj, color), null, logType, false);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.Color color, UnityEngine.Object content) => Log(Paint(obj, color), content, UnityEngine.LogType.Log, false);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.Color color, UnityEngine.LogType logType, bool editorPause = false) => Log(Paint(obj, color), null, logType, editorPause);

    /// <summary>
    /// A string receiver binds to these overloads rather than the object ones because string is the
    /// more specific type, and the result is the same call into Log.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.Object content, bool editorPause = false) => Log(str, content, UnityEngine.LogType.Log, editorPause);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, bool editorPause = false) => Log(str, null, UnityEngine.LogType.Log, editorPause);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.Object content, UnityEngine.LogType logType) => Log(str, content, logType, false);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.LogType logType) => Log(str, null, logType, false);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.Object content, UnityEngine.LogType logType, bool editorPause = false) => Log(str, content, logType, editorPause);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.LogType logType, bool editorPause = false) => Log(str, null, logType, editorPause);

    /// <summary>
    /// Colors the string with Paint; no content object can be given together with a pause flag
    /// here.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.Color color, bool editorPause = false) => Log(Paint(str, color), null, UnityEngine.LogType.Log, editorPause);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.Color color, UnityEngine.LogType logType) => Log(Paint(str, color), null, logType, false);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.Color color, UnityEngine.LogType logType, bool editorPause = false) => Log(Paint(str, color), null, logType, editorPause);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.Color color, UnityEngine.Object content) => Log(Paint(str, color), content, UnityEngine.LogType.Log, false);

    /// <summary>
    /// Logging is on in development builds only.
    /// </summary>
    private static bool CheckEnableDebug() { return UnityEngine.Debug.isDebugBuild; }

    /// <summary>
    /// Shared end point of every overload; message may already carry color tags from Paint.
    /// </summary>
    private static void Log(object message, UnityEngine.Object content, UnityEngine.LogType logType, bool editorPause)
    {
        // Returning here also skips the pause below, so editorPause has no effect outside
        // development builds.
        if (!CheckEnableDebug()) return;
        // Any type other than Warning or Log, such as Error, Assert or Exception, is written with
        // LogError.
        if (logType == UnityEngine.LogType.Warning) UnityEngine.Debug.LogWarning(message, content);
        else if (logType == UnityEngine.LogType.Log) UnityEngine.Debug.Log(message, content);
        else UnityEngine.Debug.LogError(message, content);
        // Runs after the message is written, so the entry is already in the console when the
        // editor pauses.
        if (editorPause) UnityEngine.Debug.Break();
    }

    /// <summary>
    /// Each of red, green and blue is scaled by 255, truncated and written as two hex digits, and
    /// alpha is dropped; for example Color(1, 0.5, 0) gives 255, 127 and 0, so the result is
    /// "&lt;color=#FF7F00&gt;" + message + "&lt;/color&gt;".
    /// </summary>
    private static string Paint(object message, UnityEngine.Color color) =>
        $"<color=#{(int)(color.r * 255):X2}{(int)(color.g * 255):X2}{(int)(color.b * 255):X2}>{message}</color>";
}
