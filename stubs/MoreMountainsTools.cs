// Stand-in for MoreMountains Tools' follow component: keeps its settings, as a disabled follower.
namespace MoreMountains.Tools
{
    public class MMFollowTarget : UnityEngine.MonoBehaviour
    {
        public float LerpSpeed { get; set; }
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public float OffsetZ { get; set; }
    }
}
