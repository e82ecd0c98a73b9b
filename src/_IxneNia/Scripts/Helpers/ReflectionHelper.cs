/*
 * Finds concrete classes that can be assigned to a given type, using reflection and searching only
 * the assembly that declares that type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace _IxneNia.Scripts.Helpers
{
    public static class ReflectionHelper
    {
        public static IEnumerable<Type> GetImplementationTypesOf<T>() => GetImplementationTypesOf(typeof(T));
        
        public static IEnumerable<Type> GetImplementationTypesOf(Type type) {
            // IsAssignableFrom also matches the type itself when it is concrete; interfaces and
            // abstract classes are filtered out.
            return Assembly.GetAssembly(type).GetTypes().Where(p => type.IsAssignableFrom(p) && !p.IsInterface && !p.IsAbstract);
        }
    }
}
