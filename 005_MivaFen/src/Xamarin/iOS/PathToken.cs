/*
 * Names four sequential values, nodeInitialized 0 through sessionLength 3.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum PathToken
	{
		nodeInitialized,
		nextData,
		childId,
		sessionLength
	}
}
