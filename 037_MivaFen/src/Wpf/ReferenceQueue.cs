/*
 * Declares a contract for numbering objects with long values. It has a settable Number property
 * and methods that process an object or assign or write its number, with each of the last two in a
 * checked and a NoCheck form.
 */
namespace MivaFen.Wpf {
	internal interface ReferenceQueue
	{
		long Number { get; set; }
		bool ProcessObject(object saveContext);
		long AssignObjectNumber(object saveContext, long objectNumber);
		long AssignObjectNumberNoCheck(object saveContext, long objectNumber);
		void Write(object saveContext, long objectNumber);
		void WriteNoCheck(object saveContext, long objectNumber);
	}
}
