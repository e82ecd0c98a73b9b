/*
 * Three popup opening modes, Scale, SyncedPositionAndScale and Position, valued 0 to 2.
 */
namespace _IxneNia.GenericSystems.PopupSystem.Core
{
    public enum OpeningType
    {
        Scale,
        SyncedPositionAndScale,        
        Position,
    }
}
