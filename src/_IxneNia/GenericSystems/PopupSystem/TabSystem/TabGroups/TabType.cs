/*
 * Three tab kinds, Player, Water and Dept, valued 0 to 2.
 */
namespace _IxneNia.GenericSystems.PopupSystem.TabSystem.TabGroups
{
    public enum TabType
    {
        Player,
        Water,
        Dept,
    }
}
