/*
 * Serializable shapes for remote data: keys and values as two separate string lists, settings
 * actions each with a title, action and payload, and a single long time value.
 */
using System;
using System.Collections.Generic;

namespace ElephantSDK
{
    [Serializable]
    internal class RemoteParameters
    {
        public List<string> keys;
        public List<string> values;
    }

    [Serializable]
    public class SettingsActionResponse
    {
        public string title;
        public string action;
        public string payload;
    }

    [Serializable]
    public class SettingsResponse
    {
        public SettingsActionResponse[] actions;
    }

    [Serializable]
    public class TimeData
    {
        public long time;
    }
}
