/*
 * Named integer constants from 0 to 9 with no behavior. addressID and reasonList share the value
 * 7, so comparisons cannot tell them apart.
 */
namespace MivaFen.Xamarin.iOS
{
	#region Using Directives


	#endregion Using Directives

	internal class ViewList
	{

		internal const int previousMessage = 0;
		internal const int firstColor = 1;
		internal const int generatorList = 2;
		internal const int queryInstance = 3;
		internal const int nextCategory = 4;
		internal const int managerCollection = 5;
		internal const int cancelHandle = 6;
		internal const int addressID = 7;
		internal const int reasonList = 7;
		internal const int urlAvailable = 8;
		internal const int syncObjectDisposed = 9;
	}
}
