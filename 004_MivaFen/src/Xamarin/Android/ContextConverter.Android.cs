/*
 * Plain data holder with five ints, a byte array and one unsigned int.
 */
namespace MivaFen.Xamarin.Android
{
	class ContextConverter
	{
		internal int currentWindow;
		internal int managerLength;
		internal byte[] currentMessage;
		internal int caption;
		internal int colorSet;
		internal int generatorCount;
		internal uint keywords;
	}
}
