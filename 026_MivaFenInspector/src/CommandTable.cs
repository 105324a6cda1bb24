/*
 * Integer flags of 2, 4, 8, 16, 32 and 64, and 112, which is the 16, 32 and 64 bits together.
 */
namespace MivaFen.Inspector
{
	internal class CommandTable
	{
		internal const int lineAvailable = 2;
		internal const int managerInitialized = 4;
		internal const int activeMessage = 8;
		internal const int lastPropStore = 16;
		internal const int childVariable = 32;
		internal const int messageCollection = 64;
		internal const int activeManager = 112;

		public CommandTable()
		{
		}
	}
}
