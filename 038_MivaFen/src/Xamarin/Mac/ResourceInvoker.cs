/*
 * Defines five integer constants, visible across the assembly, and has no other members.
 */
namespace MivaFen.Xamarin.Mac
{
	class ResourceInvoker
	{
		internal const int firstGenerator = 1229472850;
		internal const int childData = 1347179589;
		internal const int addressDisposed = 1229209940;
		internal const int sessionList = 1229278788;
		internal const int nextOptions = 1951551059;

	}
}
