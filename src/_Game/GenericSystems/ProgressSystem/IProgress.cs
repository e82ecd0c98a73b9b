/*
 * Progress contract: current and maximum values as floats, increase and reset steps that take the
 * ProgressManager, and callbacks for increased and finished.
 */
namespace _Game.GenericSystems.ProgressSystem
{
    public interface IProgress
    {
        public float GetMaxProgressValue();

        public float GetProgressValue();
        
        public void OnProgressIncreased();

        public void OnProgressFinished();

        public void IncreaseProgress(ProgressManager manager);

        public void ResetAll(ProgressManager manager);
    }
}
