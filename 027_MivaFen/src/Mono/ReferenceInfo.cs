/*
 * Integer constants: powers of two from 2 to 64, and 112, the sum of 16, 32 and 64.
 */
namespace MivaFen.Mono
{
	internal class ReferenceInfo
	{
		internal const int syncObjectHandle = 2;
		internal const int firstNode = 4;
		internal const int nodeInstance = 8;
		internal const int handlerID = 16;
		internal const int nodeID = 32;
		internal const int lastCaption = 64;
		internal const int optionsLength = 112;
	}
}
