/*
 * Parses the same curve layout as DeviceSerializer but stores the entries in reverse, and forwards
 * its conversions to DeviceSerializer.
 */
using System;

namespace MivaFen.Mono
{
	internal class Server : OptionsTable
	{
		internal int[] syncObjectHandle;

		internal int firstNode;

		internal int nodeInstance;

		internal int handlerID;

		protected internal Server(int syncObjectHandle, byte[] firstNode, int nodeInstance)
			: base(syncObjectHandle, firstNode, nodeInstance, nodeInstance + 8)
		{
			handlerID = ActivityHelper.ResolveToolbox(firstNode, nodeInstance);
			this.nodeInstance = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 4);
			this.firstNode = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 8);
			// Needs offset + 12 + count * 2 bytes, computed in long so that a large count cannot
			// overflow.
			if (this.firstNode < 0 || (long)nodeInstance + 12 + (long)this.firstNode * 2 > firstNode.Length)
			{
				throw new ArgumentException("Curve entry count exceeds the profile data.");
			}
			this.syncObjectHandle = new int[this.firstNode];
			for (int i = 0; i < this.firstNode; i++)
			{
				// Entry i lands at index count - 1 - i: with 3 entries, the first one read ends up
				// at index 2.
				this.syncObjectHandle[this.firstNode - 1 - i] = ActivityHelper.InsertEmulator(firstNode, nodeInstance + 12 + i * 2) & 0xFFFF;
			}
		}

		internal static double ChangeConnection(int syncObjectHandle)
		{
			return DeviceSerializer.ChangeConnection(syncObjectHandle);
		}

		internal static short ResolveQueue(int syncObjectHandle)
		{
			// The int widens to double before scaling, so an input of 1 yields 65535 and then -1
			// as a short.
			return DeviceSerializer.ResolveQueue(syncObjectHandle);
		}

		internal static double ViewCommand(int syncObjectHandle)
		{
			return DeviceSerializer.ViewCommand(syncObjectHandle);
		}

		internal int ViewDomain(int syncObjectHandle)
		{
			return this.syncObjectHandle[syncObjectHandle];
		}
	}
}
