/*
 * Adds to IProgress an int progress part, read directly and set via a ProgressManager.
 */
namespace _Game.GenericSystems.ProgressSystem
{
    public interface IPartialProgress : IProgress
    {
        public int GetProgressPart();

        public void SetProgressPart(ProgressManager manager);
    }
}
