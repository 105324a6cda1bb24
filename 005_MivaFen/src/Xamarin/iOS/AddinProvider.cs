/*
 * Declares a contract for numbering objects against an untyped save context, with a settable
 * Number. AssignObjectNumber and Write each have a NoCheck twin with the same signature.
 */
namespace MivaFen.Xamarin.iOS
{
	internal interface AddinProvider
	{
		long Number { get; set; }

		bool ProcessObject(object saveContext);

		long AssignObjectNumber(object saveContext, long objectNumber);

		long AssignObjectNumberNoCheck(object saveContext, long objectNumber);

		void Write(object saveContext, long objectNumber);

		void WriteNoCheck(object saveContext, long objectNumber);
	}
}
