/*
 * Values run from -1 to 6, so previousOutput is the only negative member.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum ControlToken
	{
		previousOutput = - 1,
		activeLock = 0,
		lastNames = 1,
		firstColor = 2,
		rootSession = 3,
		nextCategory = 4,
		lastPath = 5,
		childGenerator = 6
	}

}
