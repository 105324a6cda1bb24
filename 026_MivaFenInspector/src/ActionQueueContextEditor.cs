/*
 * Static class of named integer constants. Several names share a value: three equal seven
 * (managerInitialized, activeMessage, activeManager), and three equal sixteen (lastPropStore,
 * addressAvailable, currentName).
 */
namespace MivaFen.Inspector
{
	internal static class ActionQueueContextEditor
	{
		public const int lineAvailable = 2;
		public const int managerInitialized = 7;
		public const int activeMessage = 7;
		public const int lastPropStore = 16;
		public const int childVariable = 5;
		public const int messageCollection = 4;
		public const int activeManager = 7;
		public const int addressAvailable = 16;
		public const int lockMap = 32;
		public const int rootUri = 8;
		public const int currentName = 16;
		public const int categoryEnabled = 2;
		public const int childAddress = 64;
	}
}
