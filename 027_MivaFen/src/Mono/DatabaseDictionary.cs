/*
 * Internal interface for objects that carry a number and can be processed, given an object number
 * and written against a save context, with plain and NoCheck variants.
 */
namespace MivaFen.Mono
{
    internal interface DatabaseDictionary
    {
        long Number { get; set; }
        bool ProcessObject(object saveContext);
        long AssignObjectNumber(object saveContext, long objectNumber);
        long AssignObjectNumberNoCheck(object saveContext, long objectNumber);
        void Write(object saveContext, long objectNumber);
        void WriteNoCheck(object saveContext, long objectNumber);
    }
}
