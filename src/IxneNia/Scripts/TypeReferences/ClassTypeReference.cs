using System;

namespace IxneNia.Scripts.TypeReferences
{
    /// <summary>
    /// A reference to a class type, as the inspector's type picker keeps it.
    /// </summary>
    [Serializable]
    public class ClassTypeReference
    {
        public ClassTypeReference(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }
}
