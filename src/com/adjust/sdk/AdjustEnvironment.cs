/*
 * Serializable Adjust environment choice: Sandbox (0) or Production (1).
 */
using System;

namespace com.adjust.sdk
{
    [Serializable]
    public enum AdjustEnvironment
    {
        Sandbox,
        Production
    }
}
