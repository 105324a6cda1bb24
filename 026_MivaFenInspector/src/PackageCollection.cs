/*
 * Bit flags 1, 2 and 4, and 7, the mask that covers all three.
 */
namespace MivaFen.Inspector
{
	internal class PackageCollection
	{
		internal const int lineAvailable = 1;
		internal const int managerInitialized = 2;
		internal const int activeMessage = 4;
		internal const int lastPropStore = 7;

		public PackageCollection()
		{
		}
	}
}
