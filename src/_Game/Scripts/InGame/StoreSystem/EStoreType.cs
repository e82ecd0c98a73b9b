namespace _Game.Scripts.InGame.StoreSystem
{
    /// <summary>
    /// The currency an item is bought with.
    /// </summary>
    public enum EStoreType
    {
        Soft,
        Premium
    }
}
