/*
 * Linearly interpolates managerToken source entries onto firstNode points, then scales each by
 * nodeInstance and rounds it to the nearest integer.
 */
using System;

namespace MivaFen.Mono
{
	internal class DeploymentService : ToolbarInfo
	{
		internal DeploymentService (DeviceSerializer syncObjectHandle, int firstNode, int nodeInstance): base(syncObjectHandle, firstNode, nodeInstance)
		{
			int a, b;
			double ix, fx;
			// This is the source step per output, so the last output lands on source entry
			// managerToken-1.
			double delta = (float)(syncObjectHandle.managerToken-1) / ((float)(firstNode - 1));
			double top, bottom, result;
			
			for (int current = 0; current < firstNode; current++) 
			{
				fx = current * delta;
				ix = Math.Floor (fx);
				
				a = (int)ix;
				b = (int)Math.Ceiling (fx);
				
				if (a == b)
				{
					result = DeviceSerializer.ChangeConnection (syncObjectHandle.ViewDomain (a));
				}
				else
				{
					bottom = DeviceSerializer.ChangeConnection (syncObjectHandle.ViewDomain (a));
					top = DeviceSerializer.ChangeConnection (syncObjectHandle.ViewDomain (b));
					result = bottom + (top - bottom) * (fx - ix);
				}
				
				// Adding 0.5 before Floor rounds half up: 0.37 with nodeInstance 255 gives
				// floor(94.85)=94.
				nodeID [current] = (int)Math.Floor (result * nodeInstance + 0.5);
			}
		}
	}
}
