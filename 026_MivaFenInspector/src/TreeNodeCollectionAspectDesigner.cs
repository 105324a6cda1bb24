/*
 * Extension methods on Type that look up a public constructor or method by exact parameter types.
 * Both return null when nothing matches.
 */
using System;
using System.Reflection;

namespace MivaFen.Inspector
{
    internal static class TreeNodeCollectionAspectDesigner
    {
        internal static ConstructorInfo AddProcess(this Type typeInfo, params Type[] types)
        {
            return typeInfo.GetConstructor(types);
        }

        internal static MethodInfo BuildDomain(this Type type, string methodName, params Type[] types)
        {
            return type.GetMethod(methodName, types);
        }
    }
}
