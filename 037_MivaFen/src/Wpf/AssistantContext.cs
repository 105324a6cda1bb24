/*
 * Defines an internal enum of six consecutive values, zero through five.
 */
namespace MivaFen.Wpf
{
	internal enum AssistantContext
	{
		valuesEnabled = 0,
		optionsCollection = 1,
		currentMessage = 2,
		currentLog = 3,
		firstId = 4,
		parentFilter = 5
	}
}
