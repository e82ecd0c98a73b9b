/*
 * Static hooks that name a feedback moment for each game event, from store clicks and door pickups
 * to win, lose and revive. Every method body here is empty, so calls have no effect. PlayHaptic
 * takes one of three HapticType kinds and PlaySfx takes a sound name and a pitch flag.
 */
namespace _Game.Scripts.InGame.Utils;

public static class PlayFx
{
    /// <summary>
    /// Private, so only this class can name a haptic kind.
    /// </summary>
    private enum HapticType
    {
        Success, Fail, Soft
    }
    public static void StoreButtonClick()
    {
    }
    public static void StorePurchase()
    {
    }
    public static void StoreSelect()
    {
    }
    public static void DoorInteraction()
    {
    }
    public static void CollectDoorPositive()
    {
    }
    public static void CollectDoorNegative()
    {
    }
    public static void CollectStack()
    {
    }
    public static void CollectStackNegative()
    {
    }
    public static void CrashObstacle()
    {
    }
    public static void LevelUp()
    {
    }
    public static void OperatePositive()
    {
    }
    public static void OperateNegative()
    {
    }
    public static void OpenPin()
    {
    }
    public static void PlayerDeathWallHit()
    {
    }
    public static void PlayerDeathGroundHit()
    {
    }
    public static void Win()
    {
    }
    public static void ButtonPurchase()
    {
    }
    public static void ChangeCostume()
    {
    }
    public static void Revive()
    {
    }
    public static void Lose()
    {
    }
    public static void TournamentPopUpOpen()
    {
    }
    private static void PlayHaptic(HapticType hapticType)
    {
    }
    /// <summary>
    /// Both parameters are optional: an empty name and no pitch change by default.
    /// </summary>
    private static void PlaySfx(string sfxName = "", bool changePitch = false)
    {
    }
}
