/*
 * Five upgrade categories, Player through Volunteer, valued 0 to 4.
 */
namespace _IxneNia.GenericSystems.UpgradeSystem
{
    public enum UpgradeType
    {
        Player,
        Department,
        Vehicle,
        Water,
        Volunteer,
    }
}
