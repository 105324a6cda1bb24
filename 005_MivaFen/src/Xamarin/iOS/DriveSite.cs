/*
 * Numbers values 0 to 6 in order, then sets valuesEnabled to 8, leaving 7 unnamed.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum DriveSite
	{
		nodeInitialized,
		nextData,
		childId,
		sessionLength,
		containerSet,
		syncObjectSet,
		userDataHeader,
        valuesEnabled = 8
	}
}
