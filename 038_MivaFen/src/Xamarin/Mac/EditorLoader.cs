/*
 * Holds five internal integer fields as plain state, with no methods or logic.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class EditorLoader
	{
		internal int addressInstance;

		internal int queryHeader;

		internal int currentCategory;

		internal int urlHandle;

		internal int lockHeader;
	}
}
