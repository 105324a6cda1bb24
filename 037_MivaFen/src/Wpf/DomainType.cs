/*
 * Starts at 2, so the four members take 2 through 5 and 0 has no name.
 */
namespace MivaFen.Wpf
{
	enum DomainType
	{
		logPosition = 2,
		managerInitialized,
		pathHeader,
		firstWindow
	}
}
