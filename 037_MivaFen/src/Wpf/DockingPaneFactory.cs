/*
 * Defines an int-backed enum valued zero to six, then eight, which leaves seven unnamed.
 */
namespace MivaFen.Wpf
{
	internal enum DockingPaneFactory : int
	{
		valuesEnabled = 0,
		optionsCollection = 1,
		currentMessage = 2,
		currentLog = 3,
		firstId = 4,
		parentFilter = 5,
		colorHandle = 6,
		fontInitialized = 8
	}
}
