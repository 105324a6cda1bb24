/*
 * Numbers four values 0 to 3, and containerSet repeats the value 3 of sessionLength.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum FormStack
	{
		nodeInitialized,
		nextData,
		childId,
		sessionLength,
		containerSet = 3
	}
}
