/*
 * Holds plain state with no methods: four-element bool and int arrays plus several single integer
 * fields.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class PathHelper
	{
		internal bool[] addressInstance = new bool[4];

		internal int queryHeader;

		internal int[] currentCategory = new int[4];

		internal int[] urlHandle = new int[4];

		internal int lockHeader;

		internal int parentManager;

		internal int logHandle;

		internal int activeUrl;
	}
}
