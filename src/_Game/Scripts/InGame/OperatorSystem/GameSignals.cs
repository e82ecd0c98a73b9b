using System;

namespace _Game.Scripts.InGame.OperatorSystem
{
    /// <summary>
    /// The gates' signals: a gate made, a gate gone and a gate passed by the player.
    /// </summary>
    public class GameSignals
    {
        public static GameSignals Instance { get; } = new GameSignals();

        public Signal<OperatorBase> OnOperatorCreate { get; } = new Signal<OperatorBase>();
        public Signal<int> OnOperatorDead { get; } = new Signal<int>();
        public Signal<OperatorBase> OnOperatorComplete { get; } = new Signal<OperatorBase>();
    }

    public class Signal<T>
    {
        private Action<T> _listeners;

        public void AddListener(Action<T> listener) => _listeners += listener;

        public void RemoveListener(Action<T> listener) => _listeners -= listener;

        public void Dispatch(T value) => _listeners?.Invoke(value);
    }
}
