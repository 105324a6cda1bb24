/*
 * Internal enum of five members valued 0 to 4 in declaration order.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
namespace MivaFen.Uwp {
    internal enum ActivatorStream
    {
        @versionID = 0,
        @lastData = 1,
        @colorInitialized = 2,
        @reasonHeader = 3,
        @currentData = 4,
    }
}
