/*
 * Declares an internal interface for objects that carry a read-write long Number. Each method
 * takes a save context and an object number to process, assign or write that object, and each
 * NoCheck method has the same signature as its counterpart.
 */
namespace MivaFen.Uwp {
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    
    
    internal interface DockingPaneList {
        
        long Number {
            get;
            set;
        }
        
        bool ProcessObject(object saveContext);
        
        long AssignObjectNumber(object saveContext, long objectNumber);
        
        long AssignObjectNumberNoCheck(object saveContext, long objectNumber);
        
        void Write(object saveContext, long objectNumber);
        
        void WriteNoCheck(object saveContext, long objectNumber);
    }
}
