/*
 * Callback types; only the open result carries GDPR and terms data.
 */
namespace ElephantSDK
{
    public delegate void OnOpenResult(bool gdprRequired, ComplianceTosResponse tos);

    public delegate void OnInitialized();

    public delegate void OnRemoteConfigLoaded();
}
