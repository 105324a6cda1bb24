/*
 * Enum valued 0 to 4 where nodeID and lastCaption share 4, so they compare equal.
 */
namespace MivaFen.Mono
{
	internal enum WindowProvider
	{
		syncObjectHandle = 0,
		firstNode = 1,
		nodeInstance = 2,
		handlerID = 3,
		nodeID = 4,
		lastCaption = 4
	}
}
