/*
 * Holds four preallocated arrays: three with 17 entries, one with 256.
 */
namespace MivaFen.Wpf
{
	internal class GroupTree
	{
		internal int[] handlerHeader = new int[17];
		internal short[] timerID = new short[17];
		internal short[] uriMap = new short[17];
		internal int[] reasonHeader = new int[256];
	}
}
