/*
 * Defines five named constants, numbered 0 to 4 in declaration order.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum AddinToken
	{
		nodeInitialized
		,nextData
		,childId
		,sessionLength
		,containerSet
	}
}
