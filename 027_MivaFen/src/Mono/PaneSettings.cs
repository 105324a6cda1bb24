/*
 * Defines an enum of three members with explicit values 0, 1 and 2.
 */
namespace MivaFen.Mono
{
	internal enum PaneSettings
	{
		syncObjectHandle = 0,
		firstNode = 0x0001,
		nodeInstance = 0x0002
	}
}
