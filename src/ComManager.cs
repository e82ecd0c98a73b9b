public class ComManager : UnityEngine.MonoBehaviour
{
    public static ComManager Instance;
    private static SendData _sendData;
    private string _appID;
    private string _authorizationKey;
    private const string OsTypeAndroid = "android";
    private const string OsTypeIos = "ios";
    private System.DateTime StartedDatetime;

    private void Awake() => Instance = this;

    public void Init(string appID, string authorizationKey)
    {
        _appID = appID;
        _authorizationKey = authorizationKey;
        _sendData = new SendData { app_id = appID, player_id = UnityEngine.SystemInfo.deviceUniqueIdentifier, version = UnityEngine.Application.version };
        SetOsType();
        StartedDatetime = System.DateTime.Now;
    }
    /// <summary>
    /// Unity calls this with true when the app regains focus and false when it loses it. A session
    /// runs from gaining focus to losing it, and is reported then.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        if (_sendData == null) return;
        if (hasFocus) StartedDatetime = System.DateTime.Now;
        else Send();
    }
    private void SetOsType() { _sendData.os_type = UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? OsTypeIos : OsTypeAndroid; }
    /// <summary>
    /// Reports the session: app, player, length in milliseconds, OS and version.
    /// </summary>
    private void Send()
    {
        _sendData.milli_seconds = ((long)(System.DateTime.Now - StartedDatetime).TotalMilliseconds).ToString();
        UnityEngine.Debug.Log("ComManager session " + UnityEngine.JsonUtility.ToJson(_sendData));
    }
}
