/*
 * Reads three ints from offset + 8, + 12 and + 16, converts doubles to and from a fixed-point long
 * with 65536 as one unit, and writes the three values back.
 */
using System;
using System.IO;

namespace MivaFen.Mono
{
	internal class TextFileLoader : OptionsTable
	{
		internal long rootAddress;

		internal long addressAvailable;

		internal long firstColor;

		protected internal TextFileLoader(int syncObjectHandle, byte[] firstNode, int nodeInstance, int handlerID)
			: base(syncObjectHandle, firstNode, nodeInstance, handlerID)
		{
			rootAddress = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 8);
			addressAvailable = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 12);
			firstColor = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 16);
		}

		internal static long UnregisterActivator(double syncObjectHandle)
		{
			// Rounds half up: 2.25 becomes 147456.
			return (long)Math.Floor(syncObjectHandle * 65536.0 + 0.5);
		}

		internal static double CopyMenuItem(long syncObjectHandle)
		{
			return (double)syncObjectHandle / 65536.0;
		}

		internal virtual void ToggleAssembly(Stream syncObjectHandle)
		{
			byte[] array = ActivityHelper.ChangeComponent(rootAddress);
			byte[] array2 = ActivityHelper.ChangeComponent(addressAvailable);
			byte[] array3 = ActivityHelper.ChangeComponent(firstColor);
			// Only the first four bytes of each array are written, 12 bytes in all, in the same
			// order the constructor read them.
			syncObjectHandle.Write(array, 0, 4);
			syncObjectHandle.Write(array2, 0, 4);
			syncObjectHandle.Write(array3, 0, 4);
		}
	}
}
