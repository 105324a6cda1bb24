/*
 * Defines five int constants numbered 0 to 4 in one class with no other members.
 */
namespace MivaFen.Win
{
	internal class MemoryContext
	{
		#region constants

		internal const int activeMessage = 0;
		internal const int nextReason = 1;
		internal const int activeLock = 2;
		internal const int caption = 3;
		internal const int colorAvailable = 4;

		#endregion
	}
}
