using System;

namespace _IxneNia.Scripts.AI.Data
{
    /// <summary>
    /// A named condition with its stored value.
    /// </summary>
    [Serializable]
    public class ConditionKeyPair
    {
        public string Key;
        public bool Predicate;
    }

    /// <summary>
    /// A state made at runtime: Key is the assembly-qualified name of its type, and Conditions the
    /// values handed to it.
    /// </summary>
    [Serializable]
    public class StateData
    {
        public string Key;
        public ConditionKeyPair[] Conditions;
    }

    /// <summary>
    /// The values a state made from StateData can receive, in this order of precedence.
    /// </summary>
    public interface IHybridCondition
    {
        Func<bool> Conditions { get; set; }
    }

    public interface IHybridProperty
    {
        bool Property { get; set; }
    }

    public interface IHybridRead
    {
        Func<bool> Read { get; set; }
    }

    public interface IHybridWrite
    {
        bool Write { get; set; }
    }

    public static class DefaultValues
    {
        /// <summary>
        /// The value of a condition nobody has set.
        /// </summary>
        public static readonly Func<bool> DefaultBool = () => false;
    }
}
