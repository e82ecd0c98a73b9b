// IOEnemy names the attribute from IxneNia.Scripts.Attributes: that using reaches this same attribute.
global using AIMethodAttribute = _IxneNia.Scripts.Attributes.AIMethodAttribute;
using System;

namespace IxneNia.Scripts.Attributes
{
}

namespace _IxneNia.Scripts.Attributes
{
    /// <summary>
    /// Marks a parameterless void method that an AIController may bind to a state's enter, exit or
    /// tick, private ones included.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class AIMethodAttribute : Attribute
    {
    }
}
