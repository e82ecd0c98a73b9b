/*
 * Serializable record of ad auction, network and instance strings plus revenue figures, whose
 * nullable doubles keep a missing value distinct from zero.
 */
using System;

namespace ElephantSDK
{
    [System.Serializable]
    public class Ilrd
    {
        public string auctionId;
        public string adUnit;
        public string country;
        public string ab;
        public string segmentName;
        public string adNetwork;
        public string instanceName;
        public string instanceId;
        public double? revenue;
        public string precision;
        public double? lifetimeRevenue;
        public string encryptedCPM;
    }
}
