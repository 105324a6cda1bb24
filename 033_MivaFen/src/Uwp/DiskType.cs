/*
 * Flags enum whose values run 0 to 6 instead of single bits, so an OR can land on another member:
 * 1 | 2 gives 3, which is @reasonHeader.
 */
namespace MivaFen.Uwp {
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    
    
    [FlagsAttribute()]
    internal enum DiskType {
        
        @versionID = 0,
        
        @lastData = 1,
        
        @colorInitialized = 2,
        
        @reasonHeader = 3,
        
        @currentData = 4,
        
        @pathInstance = 5,
        
        @firstOptions = 6,
    }
}
