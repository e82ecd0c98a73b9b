// Stand-in for the publisher SDK's ad network: a rewarded or interstitial ad completes at once with the result the host set.
using System;

namespace Publisher
{
    public enum AdResult { Finished, Skipped, Failed }

    public static class AdNetwork
    {
        /// <summary>What the next ad answers; the host's "ad finish|skip|fail" sets it.</summary>
        public static AdResult Next { get; set; } = AdResult.Finished;

        public static void ShowRewarded(string placement, Action<AdResult> onResult)
        {
            UnityEngine.Engine.Write($"[ads] rewarded {placement}: {Next}");
            onResult?.Invoke(Next);
        }

        public static void ShowInterstitial(string placement, Action onClosed = null)
        {
            UnityEngine.Engine.Write($"[ads] interstitial {placement}: {Next}");
            onClosed?.Invoke();
        }
    }
}
