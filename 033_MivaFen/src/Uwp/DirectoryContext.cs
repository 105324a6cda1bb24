/*
 * Internal enum of eight members. Values run 0 to 6, then @userDataAvailable jumps to 8, so 7 has
 * no name.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using System.Xml.Serialization;
namespace MivaFen.Uwp {
    internal enum DirectoryContext
    {
        @versionID = 0,
        @lastData = 1,
        @colorInitialized = 2,
        @reasonHeader = 3,
        @currentData = 4,
        @pathInstance = 5,
        @firstOptions = 6,
        @userDataAvailable = 8,
    }
}
