/*
 * Reads a curve element made of three ints followed by a count of 16-bit entries, and converts
 * between those integers and doubles.
 */
using System;

namespace MivaFen.Mono
{
	internal class DeviceSerializer : OptionsTable
	{
		internal int[] syncObjectHandle;

		internal int firstNode;

		internal int nodeInstance;

		internal int handlerID;

		protected internal DeviceSerializer(int syncObjectHandle, byte[] firstNode, int nodeInstance)
			: base(syncObjectHandle, firstNode, nodeInstance, nodeInstance + 8)
		{
			handlerID = ActivityHelper.ResolveToolbox(firstNode, nodeInstance);
			this.nodeInstance = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 4);
			this.firstNode = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 8);
			// The count is at offset + 8 and entries start at offset + 12, so a count of 3 at
			// offset 100 needs a length of at least 118.
			if (this.firstNode < 0 || (long)nodeInstance + 12 + (long)this.firstNode * 2 > firstNode.Length)
			{
				throw new ArgumentException("Curve entry count exceeds the profile data.");
			}
			this.syncObjectHandle = new int[this.firstNode];
			for (int i = 0; i < this.firstNode; i++)
			{
				// Masking keeps each entry in the range 0..65535.
				this.syncObjectHandle[i] = ActivityHelper.InsertEmulator(firstNode, nodeInstance + 12 + i * 2) & 0xFFFF;
			}
		}

		internal static double ChangeConnection(int syncObjectHandle)
		{
			return (double)syncObjectHandle / 65535.0;
		}

		internal static short ResolveQueue(double syncObjectHandle)
		{
			// Rounds half up: 1.0 gives 65535, which the unchecked cast turns into -1.
			return unchecked((short)(int)Math.Floor(syncObjectHandle * 65535.0 + 0.5));
		}

		internal static double ViewCommand(int syncObjectHandle)
		{
			// For example, 384 gives 1.5.
			return (double)syncObjectHandle / 256.0;
		}

		internal int ViewDomain(int syncObjectHandle)
		{
			return this.syncObjectHandle[syncObjectHandle];
		}
	}
}
