/*
 * Two-method pooling contract made up of Pool and Drop.
 */
namespace _IxneNia.Scripts.PoolSystem
{
    public interface IPoolable
    {
        void Pool();
        void Drop();
    }
}
