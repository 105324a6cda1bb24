/*
 * Internal enum of six members valued 0 to 5. An unset value equals @versionID.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
namespace MivaFen.Uwp {
    internal enum AspectToken
    {
        @versionID = 0,
        @lastData = 1,
        @colorInitialized = 2,
        @reasonHeader = 3,
        @currentData = 4,
        @pathInstance = 5,
    }
}
