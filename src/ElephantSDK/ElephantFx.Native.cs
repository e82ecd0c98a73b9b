/*
 * Declares plain data shapes: ad and segment event contracts, enums for banner position, log
 * level, joystick, damage-number and spring settings, and field-only classes for config,
 * compliance, revenue, IAP and request data. Classes marked Serializable expose public fields that
 * Unity's serializer can read and write. No type here holds logic or shared state.
 */
using UnityEngine;

public interface IUnityRewardedVideoManual
{
    event System.Action OnRewardedVideoAdReady;
    event System.Action<IronSourceError> OnRewardedVideoAdLoadFailed;
}
public interface IUnitySegment
{
    event System.Action<string> OnSegmentRecieved;
}
/// <summary>
/// Members start at 1, so the default value 0 matches no named position.
/// </summary>
public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}
namespace ElephantSDK
{
    [System.Serializable]
    public class AdConfigParameter
    {
        public string key;
        public string value;
    }
    [System.Serializable]
    public class AdRevenueResponse
    {
        public bool update_conversion;
        public bool send_false_events;
        public int value;
        public float d0_rev;
    }
    [System.Serializable]
    public class Compliance
    {
        public ComplianceTosResponse tos;
        public ComplianceCcpaResponse ccpa;
        /// <summary>
        /// GDPR ad consent reuses the CCPA response shape rather than a type of its own.
        /// </summary>
        public ComplianceCcpaResponse gdpr_ad_consent;
        public ComplianceBlockedResponse blocked;
    }
    [System.Serializable]
    public class ComplianceBlockedResponse
    {
        public bool is_blocked;
        public string title;
        public string content;
        public string warning_text;
        public string button_text;
    }
    /// <summary>
    /// No access modifier, so this type is internal to its assembly, unlike its neighbours.
    /// </summary>
    [System.Serializable]
    class ConfigResponse
    {
        public string tag;
        public RemoteParameters data;
    }
    [System.Serializable]
    public class ElephantData
    {
        public string data;
        public long current_session_id;
        public bool is_offline;
        public bool is_fail;
    }
    /// <summary>
    /// Values start at 1, so an unset field of this type is 0, which is neither Debug nor Prod.
    /// </summary>
    public enum ElephantLogLevel
    {
        Debug = 1,
        Prod = 2
    }
    [System.Serializable]
    public class ElephantRequest
    {
        public string url;
        public string data;
        public int tryCount;
        public long lastTryTS;
        public bool isOffline;
        public int statusCode;
    }
    /// <summary>
    /// Puts transport status (code, error text, network and HTTP error flags) beside a payload of
    /// any type T; it has no Serializable attribute, unlike most classes here.
    /// </summary>
    public class GenericResponse<T>
    {
        public long responseCode;
        public string errorMessage;
        public bool isNetworkError;
        public bool isHttpError;
        public T data;
    }
    public class HealthCheckResponse
    {
        public int retry_period;
        public int retry_count;
    }
    [System.Serializable]
    public class IapStatusResponse
    {
        public bool is_banned;
        public string message;
        public string link;
    }
    [System.Serializable]
    public class IapVerification
    {
        public bool verified;
    }
}
[System.Serializable]
public class SendData
{
    public string app_id;
    public string player_id;
    /// <summary>
    /// Held as a string, not a number.
    /// </summary>
    public string milli_seconds;
    public string os_type;
    public string version;
}
/// <summary>
/// Fixed is 0, so it is the default when nothing is set.
/// </summary>
public enum JoystickType { Fixed, Floating, Dynamic }
namespace DamageNumbersPro
{
    [System.Serializable]
    public enum AbsorberType
    {
        OLDEST, NEWEST
    }
    [System.Serializable]
    public enum MoveType
    {
        LERP, VELOCITY
	}
}
namespace BoingKit
{
    public enum ParameterMode
    {
        Exponential,
        OscillationByHalfLife,
        OscillationByDampingRatio
    }
    public enum TwoDPlaneEnum
    {
        XY, XZ, YZ
    }
    /// <summary>
    /// Lets instances be created from Unity's asset create menu, so several objects can point at
    /// one asset holding the same BoingWork parameters.
    /// </summary>
    [CreateAssetMenu]
    public class SharedBoingParams : ScriptableObject
    {
        public BoingWork.Params Params;
    }
}
