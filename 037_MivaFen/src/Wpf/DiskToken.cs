/*
 * Defines an internal enum of four consecutive values, zero through three.
 */
namespace MivaFen.Wpf
{
	internal enum DiskToken
	{
		valuesEnabled = 0,
		optionsCollection = 1,
		currentMessage = 2,
		currentLog = 3
	}
}
