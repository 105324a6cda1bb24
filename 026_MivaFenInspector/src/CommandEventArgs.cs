/*
 * Groups five fixed int constants under one internal class that has no other members.
 */
namespace MivaFen.Inspector
{
	internal class CommandEventArgs
	{
		internal const int lineAvailable = 1229472850;
		internal const int managerInitialized = 1347179589;
		internal const int activeMessage = 1229209940;
		internal const int lastPropStore = 1229278788;
		internal const int childVariable = 1951551059;
	}
}
