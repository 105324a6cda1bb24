/*
 * Five members with implicit values 0 through 4.
 */
namespace MivaFen.Wpf
{
	enum SelectionProvider
	{
		logPosition,
		managerInitialized,
		pathHeader,
		firstWindow,
		lockMap
	}
}
