/*
 * Holds four fixed-size arrays, three of 17 entries and one of 256, and has no behavior.
 */
namespace MivaFen.Xamarin.Android
{
	class AddinOptions
	{
		internal int[] reasonCount = new int[ 17 ];
		internal short[] nextNames = new short[ 17 ];
		internal short[] lastCaption = new short[ 17 ];
		internal int[] windowEnabled = new int[ 256 ];
	}
}
