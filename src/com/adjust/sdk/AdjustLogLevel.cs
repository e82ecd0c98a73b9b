/*
 * Log levels run from Verbose = 1 up to Suppress = 7, so no member has the value 0.
 */
using System;

namespace com.adjust.sdk
{
    [Serializable]
    public enum AdjustLogLevel
    {
        Verbose = 1,
        Debug,
        Info,
        Warn,
        Error,
        Assert,
        Suppress
    }
}
