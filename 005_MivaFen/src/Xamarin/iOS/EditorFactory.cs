/*
 * Names six sequential values, nodeInitialized 0 through syncObjectSet 5.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum EditorFactory
	{
		nodeInitialized,
		nextData,
		childId,
		sessionLength,
		containerSet,
		syncObjectSet
	}
}
