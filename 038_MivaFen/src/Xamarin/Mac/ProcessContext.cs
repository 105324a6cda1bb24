/*
 * Declares a contract for numbering objects and writing them by number, with a settable Number;
 * both the assign and the write calls have NoCheck counterparts with the same signatures.
 */
namespace MivaFen.Xamarin.Mac
{
	interface ProcessContext
	{
        long Number { get; set; }

        bool ProcessObject(object saveContext);
        long AssignObjectNumber(object saveContext, long objectNumber);
        long AssignObjectNumberNoCheck(object saveContext, long objectNumber);
        void Write(object saveContext, long objectNumber);
        void WriteNoCheck(object saveContext, long objectNumber);
    }
}
