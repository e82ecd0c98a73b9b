namespace _IxneNia.Scripts.Managers
{
    /// <summary>
    /// The labels the UI shows, in the game's one language.
    /// </summary>
    public static class LocManager
    {
        public static readonly LocTexts text = new LocTexts();
    }

    public class LocTexts
    {
        public string settingsOpenText = "ON";
        public string settingsClosedText = "OFF";
    }
}
