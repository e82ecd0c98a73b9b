/*
 * A single Initialize method for objects set up through an explicit call.
 */
namespace _IxneNia.Scripts.Interfaces
{
    public interface IInitializable
    {
        void Initialize();
    }
}
