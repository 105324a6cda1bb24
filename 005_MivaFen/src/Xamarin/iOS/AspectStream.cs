/*
 * Names eight values; starting at -1 puts nextData at 0 and valuesEnabled at 6.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum AspectStream
	{
		nodeInitialized = -1,
		nextData,
		childId,
		sessionLength,
		containerSet,
		syncObjectSet,
		userDataHeader,
		valuesEnabled
	}
}
