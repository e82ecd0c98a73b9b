// Stand-in for the DamageNumbersPro plug-in's number popup component (state only).
namespace DamageNumbersPro
{
    public class DamageNumber : UnityEngine.MonoBehaviour
    {
    }
}
