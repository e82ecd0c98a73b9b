/*
 * Menu subclass whose GetGui override is empty, so it adds no controls.
 */
namespace Facebook.Unity.Example
{
    using UnityEngine;

    internal class AccessTokenMenu : MenuBase
    {
        protected override void GetGui() {}
    }
}
