/*
 * Internal enum with two members, @versionID as 0 and @lastData as 1.
 */
namespace MivaFen.Uwp {
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    
    
    internal enum AssemblyEditor {
        
        @versionID = 0,
        
        @lastData = 1,
    }
}
