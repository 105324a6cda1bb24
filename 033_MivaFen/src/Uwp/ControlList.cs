/*
 * Flags enum of 19 members, each a single bit, so members combine with |. @versionID, @lastData
 * and @colorInitialized take 1, 2 and 4; the rest use bits from 4096 upward.
 */
namespace MivaFen.Uwp {
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    
    
    [FlagsAttribute()]
    internal enum ControlList {
        
        @versionID = 1,
        
        @lastData = 2,
        
        @colorInitialized = 4,
        
        @reasonHeader = 16384,
        
        @currentData = 32768,
        
        @pathInstance = 65536,
        
        @firstOptions = 33554432,
        
        @userDataAvailable = 4096,
        
        @childContainer = 8192,
        
        @variable = 1048576,
        
        @addressInitialized = 4194304,
        
        @categoryCollection = 8388608,
        
        @nextVersion = 16777216,
        
        @childUri = 33554432,
        
        @wrapperToken = 131072,
        
        @uriInstance = 262144,
        
        @timerToken = 524288,
        
        @handlerCollection = 2097152,
        
        @activeNode = 67108864,
    }
}
