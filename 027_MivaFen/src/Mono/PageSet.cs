/*
 * Builds the same power curve as ContextService, but scaled by nodeInstance and rounded to
 * integers.
 */
using System;

namespace MivaFen.Mono
{
	internal class PageSet : ToolbarInfo
	{
		internal PageSet(DeviceSerializer syncObjectHandle, int firstNode, int nodeInstance) : base (syncObjectHandle, firstNode, nodeInstance)
		{
			double exp = DeviceSerializer.ViewCommand (syncObjectHandle.ViewDomain (0));
			// With n=3, exponent 2 and nodeInstance 100, this gives 0, 25, 100.
			for (int nodeSet = 0; nodeSet < firstNode; nodeSet++)
				this.nodeID [nodeSet] = (int)Math.Floor (Math.Pow ((float)nodeSet / (float)(firstNode - 1), exp) * nodeInstance + 0.5);
		}
	}
}
