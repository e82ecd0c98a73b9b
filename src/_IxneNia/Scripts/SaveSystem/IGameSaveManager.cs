/*
 * Generic save contract in which Save takes data of type T and Load returns a T.
 */
namespace _IxneNia.Scripts.SaveSystem
{
    public interface IGameSaveManager
    {
        void Save<T>(T data);
        T Load<T>();
    }
}
