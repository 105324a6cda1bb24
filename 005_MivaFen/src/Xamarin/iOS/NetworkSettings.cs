/*
 * Names three sequential values, nodeInitialized 0 through childId 2.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum NetworkSettings
	{
		nodeInitialized,
		nextData,
		childId
	}
}
