/*
 * Declares four plain sequential integer codes, zero through three.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum ActivityType
	{
		versionAvailable = 0,
		previousCancel = 1, 
		valuesID = 2, 
		addressAvailable = 3,
	}
}
