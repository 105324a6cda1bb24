/*
 * Builds syncObjectHandle+1 integer entries from a linear piece up to a breakpoint and a power
 * piece after it, scaled by firstNode and shifted down by its midpoint; DisconnectFile only
 * forwards to the constructor.
 */
using System;

namespace MivaFen.Mono
{
	internal class PartitionType : ToolbarInfo
	{
		protected internal PartitionType (
			int syncObjectHandle, 
			int firstNode, 
			double nodeInstance, 
			double handlerID, 
			double nodeID,
			double lastCaption, 
			double optionsLength): 
				base(syncObjectHandle+1, firstNode)
		{
			int sp;
			
			double delta = 1.0 / syncObjectHandle;
			// This is the last index of the linear piece, inclusive: syncObjectHandle 4 with
			// nodeInstance 0.5 gives 2, so indices 0-2 are linear and 3-4 are power.
			int hot = (int)Math.Floor (nodeInstance * syncObjectHandle);
			
			handlerID *= firstNode;
			// The integer midpoint is subtracted from every entry; firstNode 256 gives 128.
			int middle = (firstNode + 1) / 2;
			
			for (sp = 0; sp <= hot; sp++) 
				this.nodeID[sp] = ((int)(Math.Floor (handlerID * (sp * delta) + 0.5) - middle));
			
			nodeID *= firstNode;
			optionsLength *= firstNode;
			
			for (; sp <= syncObjectHandle; sp++) 
				this.nodeID [sp] = ((int)
					(Math.Floor (nodeID * Math.Pow (sp * delta, lastCaption) - optionsLength + 0.5) - middle));
		}
		
		internal static PartitionType DisconnectFile (
			int syncObjectHandle,
			int firstNode,
			double nodeInstance,
			double handlerID,
			double nodeID,
			double lastCaption,
			double optionsLength)
		{
			return new PartitionType (syncObjectHandle, firstNode, 
				nodeInstance, handlerID, nodeID, lastCaption, optionsLength);
		}
	}
}
