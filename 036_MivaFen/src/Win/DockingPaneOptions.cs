/*
 * Field-only holder of integers, a byte array and an unsigned value, all left at their defaults.
 */
namespace MivaFen.Win
{
	internal class DockingPaneOptions
	{
    internal int activeMessage;
    internal int nextReason;
    internal byte[] activeLock;
    internal int caption;
    internal int colorAvailable;
    internal int @lock;
    internal uint parentReason;
    

		public DockingPaneOptions()
		{
		}
	}
}
