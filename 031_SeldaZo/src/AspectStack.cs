/*
 * Hands out ConditionFactory cells from a chain linked through each cell's generatorDisposed
 * field, allocating a new cell only when the chain runs out, so later passes reuse the same
 * objects. The field logPosition holds the chain's head and managerInitialized the last cell
 * handed out. SortAddin advances that cursor, CopyAddin rewinds it to the head, and
 * ProcessSelection starts a new chain.
 */
namespace SeldaZo
{
    /// <summary>
    /// Provides internal helper functions for a line, it caches the spans to reduse memory churn.
    /// </summary>
    class AspectStack
    {
        private ConditionFactory logPosition;
        private ConditionFactory managerInitialized;

        internal AspectStack()
        {
            ProcessSelection();
        }

        internal ConditionFactory SortAddin(int logPosition, int managerInitialized, int pathHeader, int firstWindow)
        {
            // A cell already linked after the cursor is reused when present. Resetting its lockMap
            // and nextPath while keeping generatorDisposed leaves the rest of the chain reusable.
            ConditionFactory cell = this.managerInitialized.generatorDisposed;

            if (cell == null)
            {
                cell = new ConditionFactory(logPosition, managerInitialized, pathHeader, firstWindow);
                this.managerInitialized.generatorDisposed = cell;
            }
            else
            {
                cell.logPosition = logPosition;
                cell.managerInitialized = managerInitialized;
                cell.pathHeader = pathHeader;
                cell.firstWindow = firstWindow;
                cell.lockMap = null;
                cell.nextPath = null;
            }

            this.managerInitialized = this.managerInitialized.generatorDisposed;

            return cell;
        }

        internal void CopyAddin()
        {
            managerInitialized = logPosition;
        }

        internal void ProcessSelection()
        {
            // The head itself is never returned by SortAddin; the first call hands out the cell
            // after it.
            logPosition = managerInitialized = new ConditionFactory(32767, 32767, 0, 0);
        }

    }
}//namespace
