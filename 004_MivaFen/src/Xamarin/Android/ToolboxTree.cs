/*
 * Holds six integer constants, 1, 0 and -1 through -4, all distinct.
 */
namespace MivaFen.Xamarin.Android
{
	internal class ToolboxTree
	{
		internal const int containerToken = 1;
		internal const int lastUserData = 0;
		internal const int lockHeader = -1;
		internal const int firstKeywords = -2;
		internal const int previousQuery = -3;
		internal const int nextColor = -4;
	}
}
