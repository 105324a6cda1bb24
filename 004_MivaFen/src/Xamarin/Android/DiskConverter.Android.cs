/*
 * Holds three ints; the parameterless constructor leaves them zero, while the other sets all three
 * from its arguments.
 */
namespace MivaFen.Xamarin.Android
{
	class DiskConverter
	{
		internal int currentWindow;
		internal int managerLength;
		internal int currentMessage;

		internal DiskConverter()
		{
		}

		internal DiskConverter(int currentWindow, int managerLength, int currentMessage)
		{
			this.currentWindow = currentWindow;
			this.managerLength = managerLength;
			this.currentMessage = currentMessage;
		}
	}
}
