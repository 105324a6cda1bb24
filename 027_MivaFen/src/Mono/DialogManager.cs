/*
 * Holds three ints that AddOutline writes as one 12-byte group, plus fixed-point helpers that use
 * 65536 as one unit.
 */
using System;
using System.IO;

namespace MivaFen.Mono
{
	internal class DialogManager
	{
		internal static readonly int syncObjectHandle = 12;

		internal int firstNode;

		internal int nodeInstance;

		internal int handlerID;

		internal DialogManager(int syncObjectHandle, int firstNode, int nodeInstance)
		{
			this.firstNode = syncObjectHandle;
			this.nodeInstance = firstNode;
			handlerID = nodeInstance;
		}

		internal static int ListPage(double syncObjectHandle)
		{
			// Rounds half up: 1.5 becomes 98304.
			return (int)Math.Floor(syncObjectHandle * 65536.0 + 0.5);
		}

		internal static double DisconnectFile(int syncObjectHandle)
		{
			return (double)syncObjectHandle / 65536.0;
		}

		internal virtual void AddOutline(Stream syncObjectHandle)
		{
			// BinaryWriter writes little-endian, in the order of the constructor's first, second
			// and third arguments.
			new BinaryWriter(syncObjectHandle).Write(firstNode);
			new BinaryWriter(syncObjectHandle).Write(nodeInstance);
			new BinaryWriter(syncObjectHandle).Write(handlerID);
		}
	}
}
