/*
 * Four members with implicit values 0 through 3, set by declaration order.
 */
namespace MivaFen.Wpf
{
	enum AddinToken
	{
		logPosition,
		managerInitialized,
		pathHeader,
		firstWindow
	}
}
