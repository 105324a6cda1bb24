/*
 * Internal enum of five members valued 0 to 4. Its default value is @versionID.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
namespace MivaFen.Uwp {
    internal enum ConfigList
    {
        @versionID = 0,
        @lastData = 1,
        @colorInitialized = 2,
        @reasonHeader = 3,
        @currentData = 4,
    }
}
