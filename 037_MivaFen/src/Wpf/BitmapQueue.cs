/*
 * Four enum members, implicitly numbered 0 through 3 in declaration order.
 */
namespace MivaFen.Wpf
{
	enum BitmapQueue
	{
		logPosition,
		managerInitialized,
		pathHeader,
		firstWindow
	}
}
