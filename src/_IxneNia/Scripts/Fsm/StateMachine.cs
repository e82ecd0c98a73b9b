namespace _IxneNia.Scripts.Fsm
{
    /// <summary>
    /// The game manager's clock: it counts the seconds it has been advanced, frame by frame.
    /// </summary>
    public class StateMachine
    {
        public float Time { get; private set; }

        public void Update(float deltaTime)
        {
            Time += deltaTime;
        }
    }
}
