/*
 * Declares a flags enum whose four members are the distinct bits 1, 2, 4 and 8, and a delegate
 * that takes a ToolboxOptions and returns an int.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
namespace MivaFen.Uwp {
    [Flags]
    internal enum ContextInvoker
    {
        @versionID = 1,
        @lastData = 2,
        @colorInitialized = 4,
        @reasonHeader = 8,
    }
    internal delegate int DialogInvoker(ToolboxOptions context);
}
