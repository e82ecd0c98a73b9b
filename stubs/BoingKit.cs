// Stand-in for BoingKit (bouncy-motion plug-in): the parameter block its shared asset holds.
namespace BoingKit
{
    public static class BoingWork
    {
        [System.Serializable]
        public struct Params
        {
        }
    }
}
