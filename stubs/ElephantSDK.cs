// Stand-in for the Elephant SDK's compliance responses (terms of service and CCPA/GDPR consent).
namespace ElephantSDK
{
    [System.Serializable]
    public class ComplianceTosResponse
    {
    }

    [System.Serializable]
    public class ComplianceCcpaResponse
    {
    }
}
