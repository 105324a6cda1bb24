/*
 * Fills the table with a power curve whose exponent comes from source entry 0.
 */
using System;

namespace MivaFen.Mono
{
	internal class ContextService : XmlFileList
	{
		internal double lastCaption = - 1;
		internal ContextService (DeviceSerializer syncObjectHandle, int firstNode) : base(syncObjectHandle, firstNode)
		{
			lastCaption = DeviceSerializer.ViewCommand (syncObjectHandle.ViewDomain (0));
			
			// Entry i is (i/(n-1))^exponent, so n=3 with exponent 2 gives 0, 0.25, 1.
			for (int source = 0; source < firstNode; source++) 
				this.nodeID [source] = (float)Math.Pow ((((float)source) / ((float)(firstNode - 1))), lastCaption);
		}
	}
}
