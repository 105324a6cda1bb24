/*
 * Five enum members take implicit values 0 through 4 in declaration order.
 */
namespace MivaFen.Wpf
{
	enum ActivityResolver
	{
		logPosition,
		managerInitialized,
		pathHeader,
		firstWindow,
		lockMap
	}
}
