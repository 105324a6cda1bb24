/*
 * Two reflection shortcuts as extensions on Type: one finds a public instance constructor by
 * parameter types, the other a public method by name and parameter types.
 */
using System;
using System.Reflection;

namespace MivaFen.Inspector
{
    internal static class TextFileTable
    {
        #region Static Methods

        internal static ConstructorInfo LoadDirectory(this Type logID, params Type[] firstContainer) => logID.GetConstructor(firstContainer);

        internal static MethodInfo CloneDialog(this Type logID, string firstContainer, params Type[] nodeInstance) => logID.GetMethod(firstContainer, nodeInstance);
 
        #endregion
    }
}
