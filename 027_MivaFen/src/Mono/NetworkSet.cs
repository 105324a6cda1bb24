/*
 * Defines an enum of three members with implicit values 0, 1 and 2.
 */
namespace MivaFen.Mono
{
	internal enum NetworkSet
	{
		syncObjectHandle,
		firstNode,
		nodeInstance
	}
}
