/*
 * Interface for numbering and writing objects against a save context; each assign and write
 * operation comes as a checked form and a NoCheck form, and Number is read-write.
 */
namespace MivaFen.Mono
{
    internal interface BuilderTable
    {
        long Number
        {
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
