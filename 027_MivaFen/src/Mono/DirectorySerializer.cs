/*
 * Holds four bytes and writes them back in constructor argument order, four bytes in all.
 */
using System.IO;

namespace MivaFen.Mono
{
	internal class DirectorySerializer
	{
		internal byte handlerID;

		internal byte nodeID;

		private readonly byte firstNode;

		private readonly byte nodeInstance;

		internal static readonly int syncObjectHandle;

		static DirectorySerializer()
		{
			// TextFileSite adds this size when laying out its header offsets, so it must match the
			// number of bytes ListPage writes.
			syncObjectHandle = 4;
		}

		internal DirectorySerializer(byte syncObjectHandle, byte firstNode, byte nodeInstance, byte handlerID)
		{
			this.handlerID = syncObjectHandle;
			nodeID = firstNode;
			this.firstNode = nodeInstance;
			this.nodeInstance = handlerID;
		}

		internal virtual void ListPage(Stream syncObjectHandle)
		{
			syncObjectHandle.WriteByte(handlerID);
			syncObjectHandle.WriteByte(nodeID);
			syncObjectHandle.WriteByte(firstNode);
			syncObjectHandle.WriteByte(nodeInstance);
		}
	}
}
