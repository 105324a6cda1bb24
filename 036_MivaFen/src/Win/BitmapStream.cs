/*
 * Declares a settable long Number and methods that take an untyped save context and a long object
 * number; AssignObjectNumber and Write each have a NoCheck variant, and ProcessObject has none.
 */
namespace MivaFen.Win
{
    internal interface BitmapStream {

        long Number { get; set; }

        bool ProcessObject(object saveContext);

        long AssignObjectNumber(object saveContext, long objectNumber);

        long AssignObjectNumberNoCheck(object saveContext, long objectNumber);

        void Write(object saveContext, long objectNumber);

        void WriteNoCheck(object saveContext, long objectNumber);
    }
}
