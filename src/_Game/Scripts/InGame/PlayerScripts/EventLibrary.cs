using System;

namespace _Game.Scripts.InGame.PlayerScripts
{
    /// <summary>
    /// The run's touch events, for whoever waits on them.
    /// </summary>
    public static class EventLibrary
    {
        public static Action ShowGestureArrows;
        public static Action OnFirstTapHappened;
    }
}
