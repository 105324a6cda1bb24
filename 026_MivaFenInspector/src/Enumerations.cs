/*
 * Declares two int-backed enums, where DirectorySerializer repeats the first two names and values
 * of DeviceAttribute.
 */
namespace MivaFen.Inspector
{
	public enum DeviceAttribute
	{
		lineAvailable = 0,
		managerInitialized = 1,
		activeMessage = 2,
		lastPropStore = 3,
		childVariable = 4,
		messageCollection = 5,
		activeManager = 6,
		addressAvailable = 7
	}

	public enum DirectorySerializer
	{
		lineAvailable = 0,
		managerInitialized = 1
	}
}
