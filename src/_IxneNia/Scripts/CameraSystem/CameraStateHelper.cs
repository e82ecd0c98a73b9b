/*
 * Fourteen camera state values, from Preparing (0) to IntroFree (13), in declaration order.
 */
namespace _IxneNia.Scripts.CameraSystem
{
    public enum CameraStateHelper
    {
        Preparing,
        Start,
        Game,
        BeforeBonus,
        Bonus,
        Finish,
        Special1,
        Special2,
        Special3,
        Startup,
        LocalMenu,
        Tutorial,
        Intro,
        IntroFree,
    }
}
