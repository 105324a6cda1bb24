/*
 * Defines an enum of eleven members with explicit consecutive values 0 through 10, ending at
 * colorCount.
 */
namespace MivaFen.Mono
{
	internal enum SolutionEventArgs
	{
		syncObjectHandle = 0x00000000,
		firstNode = 0x00000001,
		nodeInstance = 0x00000002,
		handlerID = 0x00000003,
		nodeID = 0x00000004,
		lastCaption = 0x00000005,
		optionsLength = 0x00000006,
		outputList = 0x00000007,
		nodePosition = 0x00000008,
		nodeAvailable = 0x00000009,
		colorCount = 0x0000000A
	}
}
