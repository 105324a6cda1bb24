/*
 * Resamples the source's entries onto firstNode evenly spaced points by linear interpolation,
 * storing doubles in the inherited table.
 */
using System;

namespace MivaFen.Mono
{
	internal class ControlToken : XmlFileList
	{
		internal ControlToken(DeviceSerializer syncObjectHandle, int firstNode) : 
			base(syncObjectHandle, firstNode)
		{
			int a, b;
			double ix, fx;
			double top, bottom;
			
			for (int current = 0; current < firstNode; current++) 
			{
				// This is the fractional source position: with 5 source entries and 9 outputs,
				// current 3 gives 3*4/8=1.5, which blends entries 1 and 2 half and half.
				fx = (double)current * (syncObjectHandle.firstNode - 1) / (firstNode - 1);
				ix = Math.Floor (fx);
				a = (int)ix;
				b = (int)Math.Ceiling (fx);
				
				// An exact integer position reads one entry directly.
				if (a == b) 
				{
					this.nodeID [current] = (float)DeviceSerializer.ChangeConnection (syncObjectHandle.ViewDomain (a));
				}
				else
				{
					bottom = DeviceSerializer.ChangeConnection (syncObjectHandle.ViewDomain (a));
					top = DeviceSerializer.ChangeConnection (syncObjectHandle.ViewDomain (b));
					this.nodeID [current] = (float)(bottom + (top - bottom) * (fx - ix));
				}
			}
		}
	}
}
