using System;

namespace _IxneNia.Scripts.Managers
{
    /// <summary>
    /// The settings panel's "send save" button raises SendSave; whoever can send a save listens.
    /// </summary>
    public static class HandSaveManager
    {
        public static Action SendSave;
    }
}
