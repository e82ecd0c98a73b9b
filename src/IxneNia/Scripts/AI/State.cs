using UnityEngine;

namespace IxneNia.Scripts.AI
{
    /// <summary>
    /// A state of an AIController: its enter, exit and tick run the methods of its component named
    /// by currentEnterName, currentExitName and currentTickName.
    /// </summary>
    public class State : BaseState
    {
        public Component component;

        /// <summary>
        /// The machine that runs this state, set when the controller binds it.
        /// </summary>
        public VisualStateMachine Machine { get; set; }

        /// <summary>
        /// Set once Exit has ended the state's work; entering the state clears it.
        /// </summary>
        public bool IsCompleted { get; private set; }

        public override void OnEnter()
        {
            IsCompleted = false;
            base.OnEnter();
        }

        public void ChangeTo(BaseState state) => Machine.SetState(state);

        public void Update() => Tick();

        public void Exit()
        {
            OnExit();
            IsCompleted = true;
        }
    }
}
