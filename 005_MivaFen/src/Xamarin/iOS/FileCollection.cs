/*
 * Names five sequential values, nodeInitialized 0 through containerSet 4.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum FileCollection
	{
		nodeInitialized,
		nextData,
		childId,
		sessionLength,
		containerSet
	}
}
