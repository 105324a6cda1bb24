/*
 * Handles the current item when SelectDialog.DisposeGroup finds it. It searches backward for the
 * closest earlier item whose FindPlugin value is 0, remembering in the SolutionDesigner how far it
 * has scanned (ClearServer) and what it found (SortBuilder) so that repeat calls scan only newer
 * positions. The found item selects a TogglePartition group, and the code works out a last index
 * within OrderProcess for it. ToggleCondition builds the result, and TreeNodeStream.ReplaceGroup
 * applies it at the found position.
 */
using System;
using System.Linq;

namespace MivaFen.Mono
{
    class ToolbarScope : FileLayout
    {
        private IconTable buildConnection;

        internal ToolbarScope(IconTable syncObjectHandle)
            : base(ClientSettings.CloneDirectory(82254))
        { buildConnection = syncObjectHandle; }


        public override bool AddOutline(SolutionDesigner syncObjectHandle)
        {
            TeltanexTree context = syncObjectHandle.CloneReference;
            int firstNode = buildConnection.SelectDialog.DisposeGroup(context.IncreasePackage().ResolveActivity);

            if (firstNode < 0)
                return false;

            ContextQueue nodeData = syncObjectHandle.NavigatePage;
            // The NavigatePage queue is set up with SelectTreeNode(8) before its FindPlugin is
            // used in the scan below.
            nodeData.SelectTreeNode(8);
            // A saved scan start beyond the current position is stale, so the scan restarts from 0
            // with nothing found.
            if (syncObjectHandle.ClearServer > context.CloseDockingPane)
            {
                syncObjectHandle.ClearServer = 0;
                syncObjectHandle.SortBuilder = -1;
            }

            int position = context.CloseDockingPane;
            // Scans from just before the current position down to the saved start, stopping at the
            // first hit. Without a new hit, the SortBuilder from an earlier call is kept.
            while (position > syncObjectHandle.ClearServer)
            {
                if ((int)nodeData.FindPlugin(context.ClearServer[position - 1]) == 0)
                {
                    syncObjectHandle.SortBuilder = position - 1;
                    break;
                }
                position--;
            }
            // Later calls scan only positions added after this one.
            syncObjectHandle.ClearServer = context.CloseDockingPane;

            if (syncObjectHandle.SortBuilder == -1)
            {
                // No earlier item qualifies, so the span from 0 to just past the current item goes
                // to UnregisterActivator.
                context.UnregisterActivator(0, context.CloseDockingPane + 1);
                return false;
            }

            int attributeMap = syncObjectHandle.SortBuilder;

            int rootDirectories = buildConnection.TogglePartition.DisposeGroup(context.ClearServer[attributeMap].ResolveActivity);
            if (rootDirectories == -1)
            {
                context.UnregisterActivator(attributeMap, context.CloseDockingPane + 1);
                return false;
            }

            int increasePattern = buildConnection.OrderProcess[rootDirectories].Length;

            // An empty OrderProcess group offers no index to choose, so the call fails.
            if (increasePattern == 0)
            {
                context.UnregisterActivator(attributeMap, context.CloseDockingPane + 1);
                return false;
            }

            int endprint;
            int actionModels = context.ClearServer[attributeMap].UncheckDomain();
            int startPosition = context.IncreasePackage().UncheckDomain();
            int normalController = context.IncreasePackage().RemoveDomain();
            // The limit from the current item applies only when both items report the same
            // non-zero UncheckDomain and the current RemoveDomain is positive. Example: length 4,
            // both UncheckDomain 2, RemoveDomain 3 gives 2; otherwise 3.
            if ((actionModels != 0) && (actionModels == startPosition) && (normalController > 0))
                endprint = (int)Math.Min(increasePattern, context.IncreasePackage().RemoveDomain()) - 1;
            else
                endprint = increasePattern - 1;

            AssemblyLayout takeOneItem = buildConnection.TestGroup[firstNode];
            int byMethod = takeOneItem.IncreaseMethod;

            PartitionQueue forNow = buildConnection.ToggleCondition(rootDirectories, endprint, byMethod);

            // attributeMap passes the found earlier position as the place where the group is
            // applied.
            return TreeNodeStream.ReplaceGroup(syncObjectHandle, takeOneItem, forNow, buildConnection.AddVector, attributeMap);
        }
    }
}
