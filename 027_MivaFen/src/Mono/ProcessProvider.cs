/*
 * Enum with gapped values 5, 7, 9, 10 and 12; its default 0 matches no member.
 */
namespace MivaFen.Mono
{
	internal enum ProcessProvider
	{
		syncObjectHandle = 0x00000005,
		firstNode = 0x00000007,
		nodeInstance = 0x00000009,
		handlerID = 0x0000000A,
		nodeID = 0x0000000C
	}
}
