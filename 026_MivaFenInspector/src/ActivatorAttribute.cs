/*
 * Flags enum of single-bit members from one to thirty-two, where lineAvailable is zero and
 * addressAvailable combines every other member.
 */
namespace MivaFen.Inspector
{
	[System.Flags]
	internal enum ActivatorAttribute
	{
		lineAvailable = 0,
		managerInitialized = 1,
		activeMessage = 2,
		lastPropStore = 4,
		childVariable = 8,
		messageCollection = 16,
		activeManager = 32,
		addressAvailable = lineAvailable | managerInitialized | activeMessage | lastPropStore | childVariable | messageCollection | activeManager,
	}
}
