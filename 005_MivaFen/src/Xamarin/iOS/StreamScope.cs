/*
 * Plain mutable holder pairing an int with a byte array.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class StreamScope
	{
		internal int wrapperMap;
		internal byte[] rootLog;
	}
}
