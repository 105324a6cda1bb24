/*
 * Bit flags 1, 2 and 4; caption ORs them into 7, meaning all three.
 */
namespace MivaFen.Win
{
	internal class MethodSettings
	{
		internal const int activeMessage = 1;
		internal const int nextReason = 2;
		internal const int activeLock = 4;
		internal const int caption = activeMessage | nextReason | activeLock;
	}
}
