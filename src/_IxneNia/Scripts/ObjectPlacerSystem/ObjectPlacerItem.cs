/*
 * Serializable placer entry holding a name and a toggle flag.
 */
using System;

namespace _IxneNia.Scripts.ObjectPlacerSystem
{
    [Serializable]
    public class ObjectPlacerItem
    {
        public string name;
        
        public bool isToggle;
    }
}
