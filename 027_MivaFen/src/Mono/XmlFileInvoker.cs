/*
 * Defines an enum of four members with explicit values 0 through 3.
 */
namespace MivaFen.Mono
{
	internal enum XmlFileInvoker
	{
		syncObjectHandle = 0,
		firstNode = 0x0001,
		nodeInstance = 0x0002,
		handlerID = 0x0003
	}
}
