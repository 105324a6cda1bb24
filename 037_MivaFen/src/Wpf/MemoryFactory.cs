/*
 * Four enum members with implicit values 0 through 3.
 */
namespace MivaFen.Wpf
{
	enum MemoryFactory
	{
		logPosition,
		managerInitialized,
		pathHeader,
		firstWindow
	}
}
