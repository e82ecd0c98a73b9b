/*
 * Names the two kinds a detection can report: Coin and Obstacle.
 */
namespace _IxneNia.GenericSystems.InteractionSystem.Scripts.DetectionSystem
{
    public enum DetectionType
    {
        Coin,
        Obstacle,
    }
}
