/*
 * Internal enum of six members valued 0 to 5 in order. The @ prefix leaves each name unchanged.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
namespace MivaFen.Uwp {
    internal enum ActivatorService
    {
        @versionID = 0,
        @lastData = 1,
        @colorInitialized = 2,
        @reasonHeader = 3,
        @currentData = 4,
        @pathInstance = 5,
    }
}
