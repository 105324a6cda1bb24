/*
 * Values start at 2, so the enum's default value of 0 matches no named member.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum ViewScope
	{
		previousOutput = 2,
		activeLock = 3,
		lastNames = 4,
		firstColor = 5 
	}
}
