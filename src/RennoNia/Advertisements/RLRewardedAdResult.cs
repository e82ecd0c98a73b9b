/*
 * Three rewarded ad outcomes; Failed is the default zero value.
 */
namespace RennoNia.Advertisements
{
    public enum RLRewardedAdResult
    {
        Failed,
        Skipped,
        Finished
    }
}
