/*
 * A zone target with an ID and a stationary flag that reports a spendable amount and hands out
 * ISpendable items.
 */
using _IxneNia.Scripts.CollectableSystem;

namespace _IxneNia.GenericSystems.ZoneSystems.ZoneScripts.ZoneInterfaces
{
    public interface IZoneTarget
    {
        int InstanceID { get; }
        bool IsStationary { get; }
        int GetSpendableAmount();
        ISpendable RequestSpendable();
    }
}
