/*
 * Holds three settable string keys for upgrade buttons; unlike the event keys, each stays null
 * until some code assigns it.
 */
using UnityEngine;

namespace _IxneNia.GenericSystems.GenericKeys
{
    public static class GenericRemoteKeys
    {
        public static string EnableRewardedButtonForUpgrades { get; set; }
        public static string EnablePriceButtonForUpgrades { get; set; }
        public static string EnableNormalButtonForUpgrades { get; set; }
    }
}
