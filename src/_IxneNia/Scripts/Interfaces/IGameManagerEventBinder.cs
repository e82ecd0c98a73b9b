/*
 * Binder contract whose Bind takes any state as an untyped object.
 */
namespace _IxneNia.Scripts.Interfaces
{
    public interface IGameManagerEventBinder
    {
        void Bind(object state);
    }
}
