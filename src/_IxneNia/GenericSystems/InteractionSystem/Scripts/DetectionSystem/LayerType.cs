/*
 * Lists two layer kinds, Default and Player, valued 0 and 1.
 */
namespace _IxneNia.GenericSystems.InteractionSystem.Scripts.DetectionSystem
{
    public enum LayerType
    {
        Default,
        Player,
    }
}
