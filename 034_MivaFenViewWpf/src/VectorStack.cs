/*
 * Holds version strings as compile-time constants.
 */
namespace MivaFen.View.Wpf
{
	class VectorStack
	{
		const string urlList = "15.3.1";
		internal const string colorHeader = "15.3.1.0";
		internal const string propStoreAvailable = "15.3.1";
	}
}
