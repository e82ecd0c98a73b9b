/*
 * Binds CloneObject to the Resources prefab at the path set here.
 */
namespace _IxneNia.Scripts.InstantiateSystem.Samples
{
    public class SampleCloneObject: CloneObject
    {
        public SampleCloneObject()
        {
            CloneName = "Prefabs/TestPrefab/CloneTest1";
        }
    }
}
