/*
 * Plain data holder with one int, one QueueSettings and three byte fields.
 */
namespace MivaFen.Xamarin.Android
{
	class ActionStream
	{
		internal int currentWindow;
		internal QueueSettings managerLength;
		internal byte currentMessage;
		internal byte caption;
		internal byte colorSet;
	}
}
