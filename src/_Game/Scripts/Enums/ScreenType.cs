namespace _Game.Scripts.Enums
{
    /// <summary>
    /// The end screens the UI manager switches to.
    /// </summary>
    public enum ScreenType
    {
        Win,
        Finish,
    }
}
