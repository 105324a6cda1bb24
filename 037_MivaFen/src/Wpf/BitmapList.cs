/*
 * Defines an internal enum of five consecutive values, zero through four.
 */
#region Namespaces


#endregion // Namespaces

namespace MivaFen.Wpf
{
	internal enum BitmapList
	{
		valuesEnabled = 0,
		optionsCollection = 1,
		currentMessage = 2,
		currentLog = 3,
		firstId = 4
	}
}
