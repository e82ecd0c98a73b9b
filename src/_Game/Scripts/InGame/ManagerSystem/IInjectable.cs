namespace _Game.Scripts.InGame.ManagerSystem
{
    /// <summary>
    /// A manager prefab that is handed the ManagerHandler that created it.
    /// </summary>
    public interface IInjectable
    {
        void Inject(ManagerHandler managerHandler);
    }
}
