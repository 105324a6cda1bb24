/*
 * Enum valued 2 through 5, so its default value 0 matches no member.
 */
namespace MivaFen.Mono
{
	internal enum PartitionDictionary
	{
		syncObjectHandle = 0x00000002,
		firstNode = 0x00000003,
		nodeInstance = 0x00000004,
		handlerID = 0x00000005
	}
}
