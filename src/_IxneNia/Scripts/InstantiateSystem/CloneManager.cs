namespace _IxneNia.Scripts.InstantiateSystem
{
    /// <summary>
    /// Whether clones are cached and reused (true) or made and destroyed each time.
    /// </summary>
    public static class CloneManager
    {
        public static bool CacheSystem { get; set; }
    }
}
