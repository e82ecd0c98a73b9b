namespace IOGame
{
    /// <summary>
    /// The IO game's tag and animator layer names. The layer names are the names of IOItemType, so
    /// an item's type names the layer it plays.
    /// </summary>
    public static class IOConstant
    {
        public const string Collectable = "Collectable";
        public const string IdleLayer = nameof(IOItemType.Idle);
        public const string TShirt = nameof(IOItemType.TShirt);
        public const string NecklaceLayerName = nameof(IOItemType.Necklace);
        public const string CapLayerName = nameof(IOItemType.Cap);
        public const string GlassesLayerName = nameof(IOItemType.Glasses);
        public const string BoneLayerName = nameof(IOItemType.Bone);
        public const string MustacheLayerName = nameof(IOItemType.Mustache);
    }

    public enum IOItemType
    {
        Idle,
        TShirt,
        Necklace,
        Cap,
        Glasses,
        Bone,
        Mustache
    }

    /// <summary>
    /// A collectable exists until a character collects it.
    /// </summary>
    public enum CollectableStatus
    {
        Exist,
        Collected
    }
}
