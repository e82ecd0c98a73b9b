/*
 * Extends any IInitializable with EnsureInitialize, which calls Initialize directly on every call.
 */
using _IxneNia.Scripts.Interfaces;

namespace _IxneNia.Scripts.Extensions
{
    public static class InitializableInterfaceExtensions
    {
        public static void EnsureInitialize<T>(this T instance) where T : IInitializable
        {
            instance.Initialize();
        }
    }
}
