/*
 * Abstract base that pairs a DeviceSerializer with an int and shares the platform newline string
 * with its subclasses.
 */
using System;

namespace MivaFen.Mono
{
	internal abstract class ProcessScope
	{
		protected internal static readonly string syncObjectHandle = Environment.NewLine;

		internal DeviceSerializer firstNode;

		internal int nodeInstance;

		protected internal ProcessScope(DeviceSerializer syncObjectHandle, int firstNode)
		{
			this.firstNode = syncObjectHandle;
			nodeInstance = firstNode;
		}
	}
}
