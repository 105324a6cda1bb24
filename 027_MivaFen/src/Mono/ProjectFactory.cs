/*
 * Marks the entries of a TeltanexTree's QueueProvider array range by range: AttachConfig is the
 * entry count and DeleteIcon(i) returns where the range starting at i ends. Register runs
 * ListPage, then FindDeployment on each range, then DisposeMethod and SelectTreeNode, in that
 * order. DisconnectFile packs a rotating id and a low-nibble code into CloneReference.
 * DisposeMethod ORs shared bits into FindPlugin. SelectTreeNode picks one of four FindPlugin masks
 * per range from the ranges next to it.
 */
using System;

namespace MivaFen.Mono
{
    internal partial class ProjectFactory : AssemblyProvider
    {
        
        public ProjectFactory()
        {
        }
        
        /// <summary>
        /// Always returns false. The walk stops once a range start reaches AttachConfig, so with
        /// zero entries no range is visited.
        /// </summary>
        public bool Register(FormLoader syncObjectHandle, MivaFen.Graphics.Fonts.Otf.OtfFont firstNode, TeltanexTree nodeInstance)
        {
            ListPage(nodeInstance);
            int rowCount = nodeInstance.AttachConfig;
            int nodeIndex = 0;
            int nextNodeIndex = rowCount != 0 ? nodeInstance.DeleteIcon(0) : 0;
            while (nodeIndex < rowCount)
            {
                nodeInstance.FindDeployment(nodeIndex, nextNodeIndex);
                nodeIndex = nextNodeIndex;
                nextNodeIndex = nodeInstance.DeleteIcon(nodeIndex);
            }
    
            DisposeMethod(syncObjectHandle, nodeInstance);
            SelectTreeNode(syncObjectHandle, nodeInstance);
            return false;
        }

        /// <summary>
        /// Stamps entries from firstNode's to nodeInstance's DeployDatabase.Register, end excluded,
        /// with handlerID in the high nibble and nodeID in the low nibble. It then returns the next
        /// id: passing 3 returns 4, and passing 15 returns 1, so the id skips 0.
        /// </summary>
        private int DisconnectFile(QueueProvider[] syncObjectHandle, NetworkInvoker firstNode, NetworkInvoker nodeInstance, int handlerID, int nodeID)
        {
            for (int nodeIndex = firstNode.DeployDatabase.Register; nodeIndex < nodeInstance.DeployDatabase.Register; nodeIndex++)
            {
                syncObjectHandle[nodeIndex].CloneReference = (byte)((handlerID << 4) | nodeID);
            }

            handlerID++;

            if (handlerID == 16)  
            {
                handlerID = 1;
            }

            return handlerID;
        }
    
        /// <summary>
        /// Does nothing when the shared bits are zero. Otherwise, if a range's first entry has
        /// ClearServer 0x12, only that entry gets the bits. Any other range marks at most its first
        /// three entries, so a five-entry range marks three and a two-entry range marks two.
        /// </summary>
        private void DisposeMethod(FormLoader syncObjectHandle, TeltanexTree firstNode)
        {
            int sharedBits = ((ProcessToken)(syncObjectHandle.ReduceResource)).syncObjectHandle;
            if (sharedBits == 0)
            {
                return;
            }
    
            QueueProvider[] nodeArray = firstNode.ClearServer;
            int rowCount = firstNode.AttachConfig;
            int nodeIndex = 0;
            int nextNodeIndex = rowCount != 0 ? firstNode.DeleteIcon(0) : 0;
            while (nodeIndex < rowCount)
            {
                int batchSize = nodeArray[nodeIndex].ClearServer == 0x12 ? 1 : Math.Min(3, nextNodeIndex - nodeIndex);
                for (int batchNodeIndex = nodeIndex; batchNodeIndex < nodeIndex + batchSize; batchNodeIndex++)
                {
                    nodeArray[batchNodeIndex].FindPlugin |= sharedBits;
                }
    
                nodeIndex = nextNodeIndex;
                nextNodeIndex = firstNode.DeleteIcon(nodeIndex);
            }
        }
    
        /// <summary>
        /// Returns early when the token's firstNode is set, or when every looked-up mask is zero or
        /// equals UncheckNode.
        /// </summary>
        private void SelectTreeNode(FormLoader syncObjectHandle, TeltanexTree firstNode)
        {
            if (((ProcessToken)(syncObjectHandle.ReduceResource)).firstNode != null)
            {
                return;
            }
    
            int[] restVersionTable = new int[4];
    
            int masksMask = 0;
    
            for (int nodeIndex = 0; nodeIndex < 4; nodeIndex++)
            {
                restVersionTable[nodeIndex] = syncObjectHandle.SortBuilder.ReplaceGroup((ViewTable)FormCollection.childWrapper[nodeIndex]);
    
                if (restVersionTable[nodeIndex] == syncObjectHandle.SortBuilder.UncheckNode)
                {
                    restVersionTable[nodeIndex] = 0;
                }
    
                masksMask |= restVersionTable[nodeIndex];
            }
    
            if (masksMask == 0)
            {
                return;
            }
    
            // Clearing all bits used by any table entry before ORing in the chosen entry makes a
            // later rewrite of a range replace its mask rather than add to it.
            int clearMasksMask = ~masksMask;
    
            int lastNodeIndex = 0;
            // State 4 means no open run, 0 means a run of one range so far, and 3 means a run of
            // two or more ranges.
            int lastNodeCustomState = 4;
            QueueProvider[] nodeArray = firstNode.ClearServer;
    
            int rowCount = firstNode.AttachConfig;
            int nodeIndex2 = 0;
            int nextNodeIndex = rowCount != 0 ? firstNode.DeleteIcon(0) : 0;
            while (nodeIndex2 < rowCount)
            {
                // Only the low nibble of the range's first entry picks the case. A value of 6 or 8
                // ends a run, and 9 to 15 match no case, so the state carries over.
                switch (nodeArray[nodeIndex2].CloneReference & 0xfu)
                {
                    case 0x6:
                    case 0x8:
                        lastNodeCustomState = 4;
                        break;
    
                    case 0x0:
                    case 0x1:
                    case 0x2:
                    case 0x3:
                    case 0x4:
                    case 0x5:
                    case 0x7:
                        // For three eligible ranges in a row, the first takes entry 0. The second
                        // rewrites the first with entry 1 and takes entry 3. The third rewrites
                        // the second with entry 2 and takes entry 3. A lone range keeps entry 0.
                        bool customStateChanged = lastNodeCustomState == 3 || lastNodeCustomState == 0;
                        if (customStateChanged)
                        {
                            lastNodeCustomState = lastNodeCustomState == 3 ? 2 : 1;
                            for (int clearNodeIndex = lastNodeIndex; clearNodeIndex < nodeIndex2; clearNodeIndex++)
                            {
                                nodeArray[clearNodeIndex].FindPlugin = (nodeArray[clearNodeIndex].FindPlugin & clearMasksMask) | restVersionTable[lastNodeCustomState];
                            }
                        }
    
                        lastNodeCustomState = customStateChanged ? 3 : 0;
                        for (int updateNodeIndex = nodeIndex2; updateNodeIndex < nextNodeIndex; updateNodeIndex++)
                        {
                            nodeArray[updateNodeIndex].FindPlugin = (nodeArray[updateNodeIndex].FindPlugin & clearMasksMask) | restVersionTable[lastNodeCustomState];
                        }
    
                        break;
                }
                    
                // Updated after every range, unmatched ones included, so each rewrite starts at
                // the range just before the current one.
                lastNodeIndex = nodeIndex2;
                nodeIndex2 = nextNodeIndex;
                nextNodeIndex = firstNode.DeleteIcon(nodeIndex2);
            }
        }
    }
}
