/*
 * Holds two integers that the constructor sets.
 */
namespace MivaFen.View.Xamarin.Android
{
	internal class File
	{
		internal File(int first, int second)
		{
			this.activeContainer = first;
			this.categoryInitialized = second;
		}

		internal int activeContainer;
		internal int categoryInitialized;
	}
}
