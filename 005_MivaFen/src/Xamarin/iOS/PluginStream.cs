/*
 * Assigns explicit codes 5, 7, 9, 10 and 12, leaving the gaps unnamed.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum PluginStream
	{
		nodeInitialized = 5,
		nextData = 7,
		childId = 9,
		sessionLength = 10,
		containerSet = 12
	}
}
