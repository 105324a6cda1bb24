/*
 * A contract for objects that carry a long Number and are processed, numbered and written against
 * a save context. The context is passed as object, so each implementation must cast it itself.
 */
namespace MivaFen.NetCore {
    internal interface IWritableObject {

        long Number { get; set; }
        bool ProcessObject(object saveContext);
        long AssignObjectNumber(object saveContext, long objectNumber);
        long AssignObjectNumberNoCheck(object saveContext, long objectNumber);

        void Write(object saveContext, long objectNumber);
        void WriteNoCheck(object saveContext, long objectNumber);
   }
}
