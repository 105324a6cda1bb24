/*
 * Handles the current item when DeviceProvider.CloneSolution finds it. With ReduceQueue 1 it steps
 * the NavigatePage queue one position on from CloseDockingPane. It then chooses the first
 * MenuTable whose PublishView equals the item found there, and applies that entry's optional
 * DisposeImage to the current item and its optional SearchAction to the found one. ReduceQueue 2
 * always returns false, and so does any other value.
 */
namespace MivaFen.Mono
{
    class StubLayout : FileLayout
    {
        private DeviceProvider RemoveDevice;

        internal StubLayout(DeviceProvider syncObjectHandle)
            : base(ClientSettings.CloneDirectory(82192))
        { RemoveDevice = syncObjectHandle; }

        public override bool AddOutline(SolutionDesigner syncObjectHandle)
        {
            TeltanexTree context = syncObjectHandle.CloneReference;
            int firstNode = RemoveDevice.CloneSolution(context.IncreasePackage().ResolveActivity);

            if (firstNode == -1)
                return false;

            if (RemoveDevice.ReduceQueue == 1)
                return ResolveActivity(syncObjectHandle, firstNode);

            if (RemoveDevice.ReduceQueue == 2)
                return UncheckGroup(syncObjectHandle, firstNode);

            return false;
        }

        private bool ResolveActivity(SolutionDesigner syncObjectHandle, int firstNode)
        {
            TeltanexTree context = syncObjectHandle.CloneReference;
            ContextQueue nodeData = syncObjectHandle.NavigatePage;

            // The queue starts at the current position and one DisableDevice step finds the next
            // acceptable item; if that fails, nodeId[0] is the end of the span passed to
            // QuoteNode.
            nodeData.ReplaceGroup(context.CloseDockingPane);
            int[] nodeId = new int[1];
            if (!nodeData.DisableDevice(nodeId))
            {
                context.QuoteNode(context.CloseDockingPane, nodeId[0]);
                return false;
            }

            // buildConnection is the position of the item that the step landed on.
            int buildConnection = nodeData.DisposeMethod;
            MenuTable[] watcher = ((DeviceDictionary)RemoveDevice).FormatMenuItem[firstNode];

            MenuTable throwExceptionIfNotFound = null;
            // The first MenuTable with a matching PublishView wins; later duplicates are ignored.
            for (int i = 0; i < watcher.Length; i++)
                if (watcher[i].PublishView == context.ClearServer[buildConnection].ResolveActivity)
                {
                    throwExceptionIfNotFound = watcher[i];
                    break;
                }

            if (throwExceptionIfNotFound != null)
            {
                bool positionAdjusted;
                if (throwExceptionIfNotFound.DisposeImage != null)
                    positionAdjusted = WindowList.BatchBuildTeltanex(syncObjectHandle, throwExceptionIfNotFound.DisposeImage, context.ResolveAspect[context.CloseDockingPane]);
                else
                    positionAdjusted = false;

                // SearchAction is applied to the ResolveAspect entry at the found position, not at
                // the current one.
                bool processOutlineRelated = (throwExceptionIfNotFound.SearchAction != null) ? WindowList.BatchBuildTeltanex(syncObjectHandle, throwExceptionIfNotFound.SearchAction, context.ResolveAspect[buildConnection]) : false;

                // The span from the current position to just past the found item is passed to
                // QuoteNode only when at least one action reported true.
                if (positionAdjusted || processOutlineRelated)
                    context.QuoteNode(context.CloseDockingPane, buildConnection + 1);

                // With a SearchAction the new position ends one past the found item and
                // FindDeployment covers one more slot. Example: current 5, found 7 gives a new
                // position of 8 and FindDeployment(5, 9). Without it the position becomes 7.
                if (throwExceptionIfNotFound.SearchAction != null)
                {
                    buildConnection++;
                    context.FindDeployment(context.CloseDockingPane, buildConnection + 1);
                }

                context.CloseDockingPane = buildConnection;

                return true;
            }

            // No MenuTable matched, so the span up to the found item goes to QuoteNode and the
            // call fails.
            context.QuoteNode(context.CloseDockingPane, buildConnection + 1);
            return false;
        }

        private bool UncheckGroup(SolutionDesigner syncObjectHandle, int firstNode)
        {
            return false;
        }
    }
}
