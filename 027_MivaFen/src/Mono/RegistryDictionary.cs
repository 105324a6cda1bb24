/*
 * Base class for three rule kinds; DisableDevice builds the right subclass from ReduceQueue.
 * ExitActivity is a shared match pipeline. First an input match through VectorService records
 * relative positions in handlerID. CloneReference then walks backward through CleanSolution, and
 * UncheckNode walks forward. On success TestAction makes the recorded positions absolute and
 * applies each paired action, keeping later positions in step when an action changes the item
 * count.
 */
using System;

namespace MivaFen.Mono
{
    class RegistryDictionary : StreamSettings
    {
        private enum ProcessStack
        {
            Id = 0, Div = 1, Id2 = 2
        };

        /// <summary>
        /// Holds up to 64 positions recorded by VectorService.ExitActivity; TestAction refuses to
        /// grow past this size.
        /// </summary>
        protected int[] handlerID = new int[(int)64];

        public RegistryDictionary() { }

        internal static RegistryDictionary DisableDevice(OptionsInfo syncObjectHandle)
        {
            RegistryDictionary invalidTypeObject = null;
            // Values other than 1, 2 or 3 return null, so callers must handle a missing instance.
            switch (syncObjectHandle.ReduceQueue)
            {
                case 1:
                    invalidTypeObject = new PackageTable((OptionsInvoker)syncObjectHandle);
                    break;
                case 2:
                    invalidTypeObject = new ControlManager((LineCollection)syncObjectHandle);
                    break;
                case 3:
                    invalidTypeObject = new PaneProvider((TemplateTable)syncObjectHandle);
                    break;
            }
            return invalidTypeObject;
        }

        protected bool NavigateLine(WindowSet syncObjectHandle, int firstNode, int[] nodeInstance, int handlerID, int nodeID, int lastCaption, int[] optionsLength, MethodCollection outputList)
        {
            // When UncheckNode is set, matching is allowed only if both the nodeID and lastCaption
            // counts are zero.
            if (syncObjectHandle.UncheckNode ? (nodeID == 0 && lastCaption == 0) : true)
                return VectorService.NavigateLine(syncObjectHandle, firstNode, nodeInstance, handlerID,
                                                    outputList.SelectTreeNode, outputList.UncheckNode);

            return false;
        }


        protected bool ExitActivity(SolutionDesigner syncObjectHandle, int firstNode, int[] nodeInstance, int handlerID, int[] nodeID, int lastCaption, int[] optionsLength, int outputList, int[] nodePosition, MethodCollection nodeAvailable)
        {
            // Keeps the starting position so that a failed input match can report the range from
            // there.
            int endOffset = syncObjectHandle.CloneReference.CloseDockingPane;
            int index = 0;

            if (!VectorService.ExitActivity(syncObjectHandle, firstNode, nodeInstance, handlerID, nodeAvailable.SelectTreeNode, nodeAvailable.UncheckNode, ref index, this.handlerID, null))
            {
                syncObjectHandle.CloneReference.QuoteNode(syncObjectHandle.CloneReference.CloseDockingPane, endOffset);
                return false;
            }
            // A match with no recorded positions (index 0) fails. Otherwise CloneReference
            // replaces endOffset through ref with either the failure point or one past the last
            // backward position.
            if (((endOffset = index) == 0) || !CloneReference(syncObjectHandle, nodeAvailable, optionsLength, outputList, index, ref endOffset))
            {
                syncObjectHandle.CloneReference.QuoteNode(syncObjectHandle.CloneReference.CloseDockingPane, endOffset);
                return false;
            }

            // domain starts at ReduceResource and ends at the last forward position or at the
            // position where the forward walk failed. Failure and success then report the span
            // domain..endOffset through UnregisterActivator or DeleteDevice.
            int domain = syncObjectHandle.CloneReference.ReduceResource;
            if (!UncheckNode(syncObjectHandle, nodeAvailable, nodeID, lastCaption, ref domain))
            {
                syncObjectHandle.CloneReference.UnregisterActivator(domain, endOffset);
                return false;
            }

            syncObjectHandle.CloneReference.DeleteDevice(domain, endOffset);
            // firstNode + 1 recorded positions are handed to TestAction along with the action
            // pairs in nodePosition.
            TestAction(syncObjectHandle, firstNode + 1, this.handlerID, nodePosition, index);
            return true;
        }

        protected virtual VectorService.VectorConverter DisconnectFile()
        {
            return null;
        }

        protected virtual VectorService.VectorConverter DisposeMethod()
        {
            return null;
        }

        protected virtual VectorService.VectorConverter SelectTreeNode()
        {
            return null;
        }

        /// <summary>
        /// Positions the queue one before nodeID and steps it once per entry of nodeInstance, using
        /// the DeleteNode/CloneTextFile converters. If a step fails, lastCaption gets the position
        /// the queue reported. On success it is one past the queue's final DisposeMethod.
        /// </summary>
        protected bool CloneReference(SolutionDesigner syncObjectHandle, MethodCollection firstNode, int[] nodeInstance, int handlerID, int nodeID, ref int lastCaption)
        {
            ContextQueue queue = syncObjectHandle.CleanSolution;
            queue.CloneTextFile(nodeID - 1);
            queue.UncheckNode(firstNode.DeleteNode, firstNode.CloneTextFile);
            queue.DeleteNode(nodeInstance, 0);

            int[] domain = new int[(int)1];
            // A handlerID of 0 skips the loop and succeeds at once.
            for (int i = 0; i < handlerID; i++)
                if (!queue.DisableDevice(domain))
                {
                    lastCaption = domain[(int)0];
                    return false;
                }

            lastCaption = queue.DisposeMethod + 1;
            return true;
        }

        /// <summary>
        /// Forward check, the mirror of CloneReference. It starts the queue at ResolveDisk with the
        /// DisconnectFile/DisposeMethod converters and requires every one of handlerID steps to
        /// succeed. nodeID receives the failing or final position.
        /// </summary>
        protected virtual bool UncheckNode(SolutionDesigner syncObjectHandle, MethodCollection firstNode, int[] nodeInstance, int handlerID, ref int nodeID)
        {
            ContextQueue queue = syncObjectHandle.CleanSolution;
            queue.CloneTextFile(syncObjectHandle.CloneReference.ResolveDisk);
            queue.UncheckNode(firstNode.DisconnectFile, firstNode.DisposeMethod);
            queue.DeleteNode(nodeInstance, 0);
            int[] nodeId = new int[1];
            for (int i = 0; i < handlerID; i++)
                if (!queue.NavigateLine(nodeId))
                {
                    nodeID = nodeId[0];
                    return false;
                }

            nodeID = queue.DisposeMethod;
            return true;
        }

        /// <summary>
        /// nodeInstance holds firstNode positions and handlerID holds pairs: the low 16 bits of
        /// each even entry index into those positions, and of each odd entry are passed to
        /// OpenMenuItem. Each action that changes ResolveDisk + AddWindow by delta shifts the later
        /// positions so they still point at the same items.
        /// </summary>
        internal static void TestAction(SolutionDesigner syncObjectHandle, int firstNode, int[] nodeInstance, int[] handlerID, int nodeID)
        {
            TeltanexTree inviewRuleRootNode = syncObjectHandle.CloneReference;
            int push_SetTextBrushEnabled = inviewRuleRootNode.ResolveDisk;
            int endOffset = push_SetTextBrushEnabled + nodeID - inviewRuleRootNode.CloseDockingPane;

            // Converts positions recorded relative to CloseDockingPane into absolute ones from
            // ResolveDisk.
            int startOffset = push_SetTextBrushEnabled - inviewRuleRootNode.CloseDockingPane;
            for (int i = 0; i < firstNode; i++)
                nodeInstance[i] += startOffset;


            for (int i = 0; i < handlerID.Length; i += 2)
            {
                int index = handlerID[i] & 0xFFFF;
                // Pair entries that point beyond the recorded count are skipped.
                if (index < firstNode)
                {
                    int limit = inviewRuleRootNode.ResolveDisk + inviewRuleRootNode.AddWindow;
                    // Positions at or past the current end are skipped; a failed RemoveDomain ends
                    // all processing.
                    if (nodeInstance[index] < limit)
                    {
                        if (!inviewRuleRootNode.RemoveDomain(nodeInstance[index]))
                            break;

                        if (syncObjectHandle.OpenMenuItem(handlerID[i + 1] & 0xFFFF))
                        {
                            int delta = inviewRuleRootNode.ResolveDisk + inviewRuleRootNode.AddWindow - limit;
                            if (delta != 0)
                            {
                                endOffset = endOffset + delta;

                                // When shrinking would pull the end before the acted-on position,
                                // the end is clamped there and delta is reduced by the same
                                // amount.
                                if (endOffset < nodeInstance[index])
                                {
                                    delta = delta + nodeInstance[index] - endOffset;
                                    endOffset = nodeInstance[index];
                                }

                                int start = index + 1;
                                if (delta > 0)
                                {
                                    // Growth is refused if the count would pass the 64 slots of
                                    // the position array.
                                    if (delta + firstNode > 64)
                                        break;
                                }
                                else
                                {
                                    // For shrinking, delta is limited so that start - delta never
                                    // passes firstNode, and start moves to the first element that
                                    // survives.
                                    delta = Math.Max(delta, start - firstNode);
                                    start -= delta;
                                }

                                // Copies with overlap handled in either direction so shifted
                                // positions do not overwrite values still to be read.
                                Array.Copy(nodeInstance, start, nodeInstance, start + delta, firstNode - start);


                                // Example with positions {10,11,12}, index 0, delta +1: the copy
                                // gives {10,11,11,12}, the fill sets slot 1 to 11, and the add
                                // gives {10,11,12,13}. With delta -1 the result is {10,11}.
                                start += delta;
                                firstNode += delta;
                                for (int j = index + 1; j < start; j++)
                                    nodeInstance[j] = nodeInstance[j - 1] + 1;

                                for (; start < firstNode; start++)
                                    nodeInstance[start] += delta;
                            }
                        }
                    }
                }
            }

            bool moved = inviewRuleRootNode.RemoveDomain(endOffset);
        }

        /// <summary>
        /// Converter over a ComponentQueue array whose index list is the identity 0..Length-1.
        /// Register ignores the extra object and asks the array element at the given position
        /// whether it accepts the item.
        /// </summary>
        internal class NodeTree : VectorService.VectorConverter
        {
            private ComponentQueue[] syncObjectHandle;

            private int[] firstNode;

            internal NodeTree(ComponentQueue[] syncObjectHandle)
            {
                this.syncObjectHandle = syncObjectHandle;
                firstNode = new int[(int)syncObjectHandle.Length];

                for (int i = 0; i < firstNode.Length; i++)
                    firstNode[i] = i;
            }

            internal int[] DeployDatabase
            {
                get { return (int[])firstNode; }
            }

            internal override bool Register(QueueProvider syncObjectHandle, int firstNode, object nodeInstance)
            {
                return this.syncObjectHandle[firstNode].GenerateStore(syncObjectHandle.ResolveActivity);
            }
        }

        /// <summary>
        /// Converter that accepts when the supplied object, cast to DockingPaneStack, maps the item
        /// to exactly the given position.
        /// </summary>
        internal class OptionsFactory : VectorService.VectorConverter
        {
            internal OptionsFactory() { }

            internal override bool Register(QueueProvider syncObjectHandle, int firstNode, object nodeInstance)
            {
                return ((DockingPaneStack)nodeInstance).ProcessMenu(syncObjectHandle.ResolveActivity) == firstNode;
            }
        }
    }
}
