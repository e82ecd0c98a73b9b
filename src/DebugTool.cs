/// <summary>
/// Extension methods on object and string. For a string receiver the string overloads win, since
/// string is a more specific type than object.
/// </summary>
public static class DebugTool
{
    /// <summary>
    /// Arguments, including any interpolated message, are evaluated at the call site before entry;
    /// AggressiveInlining is only a hint to the runtime.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.Object content, bool editorPause = false) { }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, bool editorPause = false) { }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.Object content, UnityEngine.LogType logType) { }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.LogType logType) { }

    /// <summary>
    /// A call with only content and a LogType binds to the overload above, because C# prefers a
    /// candidate that needs no default argument filled in; this one is reached only when
    /// editorPause is written out.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.Object content, UnityEngine.LogType logType, bool editorPause = false) { }

    /// <summary>
    /// Same rule: passing just a LogType picks the two-argument overload above.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.LogType logType, bool editorPause = false) { }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.Color color, bool editorPause = false) { }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.Color color, UnityEngine.LogType logType) { }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.Color color, UnityEngine.Object content) { }

    /// <summary>
    /// Reached only when editorPause is given; a colour and LogType alone bind to the overload
    /// above.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this object obj, UnityEngine.Color color, UnityEngine.LogType logType, bool editorPause = false) { }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.Object content, bool editorPause = false) { }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, bool editorPause = false) { }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.Object content, UnityEngine.LogType logType) { }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.LogType logType) { }

    /// <summary>
    /// As with the object overloads, this is chosen only when editorPause is written out.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.Object content, UnityEngine.LogType logType, bool editorPause = false) { }

    /// <summary>
    /// Likewise reached only with an explicit editorPause.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.LogType logType, bool editorPause = false) { }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.Color color, bool editorPause = false) { }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.Color color, UnityEngine.LogType logType) { }

    /// <summary>
    /// Likewise reached only with an explicit editorPause.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.Color color, UnityEngine.LogType logType, bool editorPause = false) { }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void Debug(this string str, UnityEngine.Color color, UnityEngine.Object content) { }

    private static bool CheckEnableDebug() { return false; }
}
