/*
 * Internal enum of 25 members valued 0 to 24 with no gaps, so each value is the member's position
 * in the list, from @versionID at 0 to @reason at 24.
 */
using System.CodeDom.Compiler;
namespace MivaFen.Uwp {
    /// <summary>
    /// Casting an out-of-range int such as 25 to Control still compiles and runs, but the result
    /// matches no name.
    /// </summary>
    internal enum Control
    {
        @versionID = 0,
        @lastData = 1,
        @colorInitialized = 2,
        @reasonHeader = 3,
        @currentData = 4,
        @pathInstance = 5,
        @firstOptions = 6,
        @userDataAvailable = 7,
        @childContainer = 8,
        @variable = 9,
        @addressInitialized = 10,
        @categoryCollection = 11,
        @nextVersion = 12,
        @childUri = 13,
        @wrapperToken = 14,
        @uriInstance = 15,
        @timerToken = 16,
        @handlerCollection = 17,
        @activeNode = 18,
        @syncObjectInitialized = 19,
        @linePosition = 20,
        @childPropStore = 21,
        @nodeCollection = 22,
        @idCount = 23,
        @reason = 24,
    }
}
