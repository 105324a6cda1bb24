/*
 * Data holder with two uints, two ints and a byte array, plus constants 1, 2 and 4, each a
 * distinct bit.
 */
namespace MivaFen.Xamarin.Android
{
	class DockingPaneInvoker
	{
		internal uint currentWindow;
		internal uint managerLength;
		internal int currentMessage;
		internal int caption;
		internal byte[] colorSet;
		internal const int generatorCount = 1;
		internal const int keywords = 2;
		internal const int idCollection = 4;
	}
}
