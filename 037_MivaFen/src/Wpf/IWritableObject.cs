/*
 * Objects that carry a settable number and can be processed, numbered and written against an
 * untyped save context.
 */
namespace MivaFen.Wpf
{
	internal interface IWritableObject
	{
		long Number { get; set; }

		bool ProcessObject(object saveContext);

			long AssignObjectNumber(object saveContext, long objectNumber);

		long AssignObjectNumberNoCheck(object saveContext, long objectNumber);

		void Write(object saveContext, long objectNumber);

		void WriteNoCheck(object saveContext, long objectNumber);
	}
}
