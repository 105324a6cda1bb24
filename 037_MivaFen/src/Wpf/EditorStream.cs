/*
 * Defines an internal enum of three consecutive values, zero through two.
 */
namespace MivaFen.Wpf
{
	internal enum EditorStream
	{
		valuesEnabled = 0,
		optionsCollection = 1,
		currentMessage = 2
	}
}
