/*
 * Defines an enum of two members with values 0 and 1.
 */
namespace MivaFen.Mono
{
	internal enum ViewOptions
	{
		syncObjectHandle = 0,
		firstNode = 0x0001
	}
}
