namespace _IxneNia.Scripts.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The part before the first separator, e.g. "Game_Cam" with "_" gives "Game"; without the
        /// separator the whole value.
        /// </summary>
        public static string GetValueWithoutSubstring(this string value, string separator)
        {
            var index = value.IndexOf(separator, System.StringComparison.Ordinal);
            return index < 0 ? value : value.Substring(0, index);
        }
    }
}
