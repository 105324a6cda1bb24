/*
 * Declares a five-member enum valued 0 to 4 and a delegate taking a Stream, a FunctionContext and
 * a long.
 */
using System.IO;

namespace MivaFen.Mono
{
	internal enum ProjectSerializer
	{
		syncObjectHandle = 0,
		firstNode,
		nodeInstance,
		handlerID,
		nodeID
	}

	internal delegate void ProjectHelper(Stream sourceStream, FunctionContext saveContext, long objectNumber);
}
