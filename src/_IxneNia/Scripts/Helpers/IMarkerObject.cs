/*
 * Marker contract exposing only an integer instance ID.
 */
namespace _IxneNia.Scripts.Helpers
{
    public interface IMarkerObject
    {
        int InstanceID { get; }
    }
}
