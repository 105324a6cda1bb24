/*
 * Four members numbered 0 to 3 in order; firstWindow is the default value.
 */
namespace MivaFen.Xamarin.Android
{
	enum DockingPaneCollection
	{
		firstWindow = 0,
		currentSession = 1,
		valuesMap = 2,
		valuesToken = 3,
	}
}
