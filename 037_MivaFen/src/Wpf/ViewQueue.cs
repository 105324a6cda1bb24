/*
 * Defines an internal enum of two values, zero and one.
 */
namespace MivaFen.Wpf
{
	internal enum ViewQueue
	{
		valuesEnabled = 0,
		optionsCollection = 1
	}
}
