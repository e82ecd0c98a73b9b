/*
 * Configures a CloneObject whose Get methods load the Resources path given here.
 */
namespace _IxneNia.Scripts.InstantiateSystem.Samples
{
    public class SampleCloneObject2 : CloneObject
    {
        public SampleCloneObject2()
        {
            CloneName = "Prefabs/Enemy";
        }
    }
}
