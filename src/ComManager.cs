public class ComManager : UnityEngine.MonoBehaviour
{
    public static ComManager Instance;
    private static SendData _sendData;
    private string _appID;
    private string _authorizationKey;
    private const string OsTypeAndroid = "android";
    private const string OsTypeIos = "ios";
    private System.DateTime StartedDatetime;

    public void Init(string appID, string authorizationKey) { }
    /// <summary>
    /// Unity calls this with true when the app regains focus and false when it loses it.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus) { }
    private void SetOsType() { }
    private void Send() { }
}
