/*
 * Reuses a chain of TreeNodeConverter nodes linked through userDataPosition, with windowCount as a
 * fixed head and logSet as the cursor. ClearMemory fills the node after the cursor and creates a
 * node only when the chain runs out. LoadControl rewinds the cursor so later calls overwrite
 * earlier nodes, and DisableFunction starts a fresh chain.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class TextFileCollection
    {
        private TreeNodeConverter windowCount;
        private TreeNodeConverter logSet;

        internal TextFileCollection()
        {
            DisableFunction();
        }

        internal TreeNodeConverter ClearMemory(double windowCount, double logSet, int activeLog)
        {
            TreeNodeConverter userDataPosition = this.logSet.userDataPosition;

            if (userDataPosition == null)
            {
                userDataPosition = new TreeNodeConverter(windowCount, logSet, activeLog);
                this.logSet.userDataPosition = userDataPosition;
            }
            else
            {
                // Reused nodes are overwritten in place, so a node returned earlier changes after
                // LoadControl: the first value goes to logSet, the second to activeLog and the int
                // to windowCount.
                userDataPosition.logSet = windowCount;
                userDataPosition.activeLog = logSet;
                userDataPosition.windowCount = activeLog;
            }

            this.logSet = this.logSet.userDataPosition;
            return userDataPosition;
        }

        internal void LoadControl()
        {
            logSet = windowCount;
        }

        internal void DisableFunction()
        {
            windowCount = logSet = new TreeNodeConverter(0.0, 0.0, 0);
        }
    }
}
