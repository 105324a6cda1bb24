/*
 * Internal enum of three members valued 0 to 2, so its default is @versionID.
 */
namespace MivaFen.Uwp {
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    
    
    internal enum BuilderType {
        
        @versionID = 0,
        
        @lastData = 1,
        
        @colorInitialized = 2,
    }
}
