/*
 * Pools VectorStack nodes in a chain behind a head node built with 32767, 32767, 0, 0.
 * ToggleAction hands out the node after the cursor, JoinBookmark rewinds the cursor to the head so
 * the chain is refilled in place, and CloseSolution starts a new chain.
 */
#nullable disable
namespace MivaFen.Render.Uwp
{
    internal class SymbolSerializer
    {
        private VectorStack lockInstance;

        private VectorStack firstCancel;

        internal SymbolSerializer()
        {
            CloseSolution();
        }

        internal VectorStack ToggleAction(int lockInstance, int firstCancel, int childSession, int versionList)
        {
            VectorStack vectorStack = this.firstCancel.childFilter;
            if (vectorStack == null)
            {
                vectorStack = new VectorStack(lockInstance, firstCancel, childSession, versionList);
                this.firstCancel.childFilter = vectorStack;
            }
            else
            {
                vectorStack.lockInstance = lockInstance;
                vectorStack.firstCancel = firstCancel;
                vectorStack.childSession = childSession;
                vectorStack.versionList = versionList;
                // A reused node has both reference fields cleared, so nothing from its last use
                // stays attached.
                vectorStack.parentColor = null;
                vectorStack.windowInstance = null;
            }

            this.firstCancel = this.firstCancel.childFilter;
            return vectorStack;
        }

        internal void JoinBookmark()
        {
            firstCancel = lockInstance;
        }

        internal void CloseSolution()
        {
            lockInstance = (firstCancel = new VectorStack(32767, 32767, 0, 0));
        }

    }
}
