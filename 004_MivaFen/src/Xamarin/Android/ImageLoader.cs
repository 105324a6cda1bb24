/*
 * Declares three internal integer constants with the values 0, 1 and 2.
 */
namespace MivaFen.Xamarin.Android {
	internal class ImageLoader {
		internal const int currentWindow = 0;
		internal const int managerLength = 1;
		internal const int currentMessage = 2;
	}
}
