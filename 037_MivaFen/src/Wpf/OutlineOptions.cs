/*
 * Defines an enum valued 5, 7, 9, 10 and 12, so default 0 matches no member.
 */
namespace MivaFen.Wpf
{
	internal enum OutlineOptions
	{
		valuesEnabled = 5,
		optionsCollection = 7,
		currentMessage = 9,
		currentLog = 10,
		firstId = 12
	}
}
