/*
 * Two members, 0 and 1; firstWindow is also the default value.
 */
namespace MivaFen.Xamarin.Android
{
	enum DatabaseDesigner
	{
		firstWindow = 0,
		currentSession = 1,
	}
}
