/*
 * Looks up the current item with UncheckBitmap.DisposeGroup and, if it is found, dispatches on
 * ReduceQueue. Either branch passes a LineResolver and the ResolveAspect entry at CloseDockingPane
 * to WindowList.BatchBuildTeltanex, then moves CloseDockingPane on by one. The value of
 * ReduceQueue decides which concrete type BaseClasses is cast to.
 */
namespace MivaFen.Mono
{
    class PaneInvoker : FileLayout
    {
        private PaneResolver BaseClasses;

        internal PaneInvoker(PaneResolver syncObjectHandle)
            : base(ClientSettings.CloneDirectory(82221))
        { BaseClasses = syncObjectHandle; }


        public override bool AddOutline(SolutionDesigner syncObjectHandle)
        {
            TeltanexTree context = syncObjectHandle.CloneReference;
            int nodeProcess = BaseClasses.UncheckBitmap.DisposeGroup(context.IncreasePackage().ResolveActivity);

            if (nodeProcess == -1)
                return false;

            // ReduceQueue 1 uses one shared ListBitmap from EmulatorDesigner, and 2 uses a
            // per-index entry from SolutionTable.DetachSymbol. Any other value fails.
            if (BaseClasses.ReduceQueue == 1)
                return ResolveActivity(syncObjectHandle);

            if (BaseClasses.ReduceQueue == 2)
                return UncheckGroup(syncObjectHandle, nodeProcess);

            return false;
        }

        private bool ResolveActivity(SolutionDesigner syncObjectHandle)
        {
            TeltanexTree context = syncObjectHandle.CloneReference;
            LineResolver line = ((EmulatorDesigner)BaseClasses).ListBitmap;

            bool positionAdjusted = WindowList.BatchBuildTeltanex(syncObjectHandle, line, context.ResolveAspect[context.CloseDockingPane]);

            // The position advances and true is returned whatever BatchBuildTeltanex reported.
            context.CloseDockingPane++;
            return true;
        }

        private bool UncheckGroup(SolutionDesigner syncObjectHandle, int firstNode)
        {
            TeltanexTree context = syncObjectHandle.CloneReference;
            SolutionTable styles = (SolutionTable)BaseClasses;

            // The index from DisposeGroup is checked against DetachSymbol so that a table shorter
            // than the lookup fails instead of throwing.
            if (firstNode >= styles.DetachSymbol.Length)
                return false;

            LineResolver line = styles.DetachSymbol[firstNode];

            WindowList.BatchBuildTeltanex(syncObjectHandle, line, context.ResolveAspect[context.CloseDockingPane]);

            // Moves past the one position just handled, as the ReduceQueue 1 branch does.
            context.CloseDockingPane++;
            return true;
        }
    }
}
