/*
 * Keeps a singly linked list of VectorTree ranges, each a start and end index into a DeviceSet's
 * RegistryFactory array. CloneDirectory appends ranges, AddOutline insertion-sorts them by start,
 * and ListPage passes each range to DisposeMethod. For a range whose interior already holds an
 * entry marked with one of two DriveDictionary states, DisposeMethod picks one of them.
 * SelectTreeNode then writes that state to the range ends and to nearby childWrapper entries.
 * Register empties the list, and DeployDatabase reports whether it is empty.
 */
using System;

namespace MivaFen.Mono {
	internal class PluginSerializer
	{
        /// <summary>
        /// Head of the range list; null means empty.
        /// </summary>
        private VectorTree syncObjectHandle = null;

		#region construction

		internal PluginSerializer()
		{
		}

		#endregion construction

		#region methods

		/// <summary>
		/// Walks to the tail on every call. The appended range keeps its own DeployDatabase link,
		/// so passing a chained node appends its whole chain.
		/// </summary>
		internal void CloneDirectory(VectorTree range)
		{
			if (this.syncObjectHandle == null)
			{
				this.syncObjectHandle = range;
			}
			else 
			{
				VectorTree current = this.syncObjectHandle;
				while (current.DeployDatabase != null)
				{
					current = current.DeployDatabase;
				}

				current.DeployDatabase = range;
			}
		}

		internal void Register()
		{
			syncObjectHandle = null;
		}

		internal Boolean DeployDatabase
		{
			get { return (syncObjectHandle == null); }
		}

		internal void AddOutline()
		{
            // Nodes are taken off in order and inserted into a new sorted chain through
            // DisconnectFile. current_next is read first because insertion overwrites the node's
            // link.
            VectorTree head = null, current = syncObjectHandle;
            int count = 0;

            VectorTree current_next;

			while (current != null)
		    {
				// Stops after 64 nodes and appends the remaining ranges unsorted after the sorted
				// ones, so a longer list is only partly sorted.
				if (count > 25 + 38)
				{
					// infinite loop
					VectorTree tail = head;
					// head is non-null here because 64 nodes were already inserted. The unsorted
					// remainder keeps its original order.
					while (tail.DeployDatabase != null)
					{
						tail = tail.DeployDatabase;
					}
					tail.DeployDatabase = current;
					syncObjectHandle = head;
					return;
				}

          	    count ++;
				current_next = current.DeployDatabase;
				head = DisconnectFile(head, current);
                current = current_next;
			}

            syncObjectHandle = head;
		}

		internal void ListPage(DeviceSet syncObjectHandle)
		{
			// The parameter shadows the field, so this.syncObjectHandle is the range list and
			// syncObjectHandle is the DeviceSet.
			var currentRange = this.syncObjectHandle;

			while (currentRange != null)
			{
				DisposeMethod(syncObjectHandle, currentRange.AddOutline, currentRange.ListPage);
				currentRange = currentRange.DeployDatabase;
			}
		}

		#endregion methods

		#region private methods

		
		// note: sort range in ascending order
		private VectorTree DisconnectFile(VectorTree first, VectorTree current)
		{
			// Inserts current into the sorted chain at first and returns the chain's head. Strict
			// < comparisons place a range after existing ones with an equal start. Example: starts
			// 2,5 plus current 5 gives 2,5,5 with current last.
			if (first == null)
			{
				current.DeployDatabase = null;
				return current;
			}

            var node = first;
		
			if (current.AddOutline < node.AddOutline)
			{
				current.DeployDatabase = node;
				return current;
			}
			else
			{
				do
				{
					var node_next = node.DeployDatabase;
					if (node_next == null)
					{
						current.DeployDatabase = null;
						node.DeployDatabase = current;
						return first;
					}

					if (current.AddOutline < node_next.AddOutline)
					{
						node.DeployDatabase = current;
						current.DeployDatabase = node_next;
						return first;
					}

                    node = node_next;
				} while (node != null);
			}

			return first;
		}


        /// <summary>
        /// Interior entries are classed as nodeID (CloneTextFile nodeID or ResolveActivity set),
        /// nodeInstance, or firstNode. The first interior match on nodeState applies it at once.
        /// Otherwise a match on otherNodeState lets EmulatorTable decide. Ranges with no interior
        /// (e.g. 3 to 4) or no match are left unchanged.
        /// </summary>
        private void DisposeMethod(DeviceSet syncObjectHandle, int firstNode, int nodeInstance)
		{
			int baseIndex = 0;
			int index = baseIndex + syncObjectHandle.DisconnectFile - 1;
			int start = baseIndex + firstNode;
			int end = baseIndex + nodeInstance;

			RegistryFactory[] instructions = syncObjectHandle.ListPage;
            // An odd DisposeMethod gives nodeState nodeID and an even one gives nodeInstance;
            // otherNodeState is the other of the two.
            DriveDictionary nodeState = (DriveDictionary)((syncObjectHandle.DisposeMethod % 2 == 1) ? DriveDictionary.nodeID : DriveDictionary.nodeInstance), otherNodeState = (DriveDictionary)((nodeState == DriveDictionary.nodeInstance) ? DriveDictionary.nodeID : DriveDictionary.nodeInstance);

			bool trySecondaryNodeState = false;
			// check inner braces
			if (firstNode < nodeInstance - 1)
			{
				for (var i = start + 1; i <= end - 1; i++)
				{
					var instruction = (instructions[i].CloneTextFile == DriveDictionary.nodeID || instructions[i].ResolveActivity) ? DriveDictionary.nodeID : (instructions[i].CloneTextFile == DriveDictionary.nodeInstance ? DriveDictionary.nodeInstance : DriveDictionary.firstNode);

                    if (instruction == nodeState)
                    {
                        SelectTreeNode(instructions, start, end, index, nodeState);
                        return;
                    }
                    if (instruction == otherNodeState)
                    {
                        trySecondaryNodeState = true;
                    }
                }
            }

            if (trySecondaryNodeState)
            {
                // Only the EmulatorTable check for otherNodeState's kind runs. Success applies
                // otherNodeState, and failure falls back to nodeState.
                if (otherNodeState == DriveDictionary.nodeInstance && EmulatorTable.EnableAssembly(instructions, baseIndex, start, syncObjectHandle.SelectTreeNode) || (otherNodeState == DriveDictionary.nodeID && EmulatorTable.ResolveEmulator(instructions, baseIndex, start, syncObjectHandle.SelectTreeNode)))
				{
					
					SelectTreeNode(instructions, start, end, index, otherNodeState);

				}
				else
				{
					SelectTreeNode(instructions, start, end, index, nodeState);
				}
			}
		}

		/// <summary>
		/// Both spans set childWrapper entries and skip other entries whose NavigateLine is -1;
		/// each span stops at its first remaining entry. Example: start 3, end 7, handlerID 10
		/// scans 4–6 then 8–10.
		/// </summary>
		private void SelectTreeNode(RegistryFactory[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, DriveDictionary nodeID)
		{
			syncObjectHandle[firstNode].CloneTextFile = nodeID;
            syncObjectHandle[nodeInstance].CloneTextFile= nodeID;

			// inner braces
			for (var i = firstNode + 1; i <= nodeInstance - 1; i++)
			{
				if (syncObjectHandle[i].ReplaceGroup == DriveDictionary.childWrapper)
				{
					syncObjectHandle[i].CloneTextFile = nodeID;
				}
				else if (syncObjectHandle[i].NavigateLine != -1)
				{
					break;
				}
			}

			// rest of instruction set
			for (var i = nodeInstance + 1; i <= handlerID; i++)
			{
                if (syncObjectHandle[i].ReplaceGroup == DriveDictionary.childWrapper)
				{
                    syncObjectHandle[i].CloneTextFile = nodeID;
				}
				else if (syncObjectHandle[i].NavigateLine != -1)
				{
					break;
				}
			}
		}
		#endregion private methods
	}
}
