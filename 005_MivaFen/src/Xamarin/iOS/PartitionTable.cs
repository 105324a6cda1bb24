/*
 * Declares a settable Number and calls that number and write objects; three of these have a
 * NoCheck twin taking the same arguments.
 */
namespace MivaFen.Xamarin.iOS
{
	internal interface PartitionTable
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
