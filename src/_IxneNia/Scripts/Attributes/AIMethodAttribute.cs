using System;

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
