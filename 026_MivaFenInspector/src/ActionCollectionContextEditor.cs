/*
 * Internal enum with three members explicitly numbered zero, one and two.
 */
namespace MivaFen.Inspector
{
	internal enum ActionCollectionContextEditor
	{
		lineAvailable = 0,
		managerInitialized = 1,
		activeMessage = 2
	}
}
