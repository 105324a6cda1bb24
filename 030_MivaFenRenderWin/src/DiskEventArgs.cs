namespace MivaFen.Render.Win
{
    /// <summary>
    /// Reusable linked list of AssemblyDesigner nodes with the same cursor rules as ContextContext.
    /// </summary>
    internal class DiskEventArgs
    {
        private AssemblyDesigner activeManager;
        private AssemblyDesigner dataPosition;

        internal DiskEventArgs()
        {
            this.IncreaseStream();
        }

        /// <summary>
        /// Reuses the node after the cursor or appends one, then advances the cursor to it.
        /// </summary>
        internal AssemblyDesigner BuildMenu(double activeManager, double dataPosition, int nextFilter)
        {
            AssemblyDesigner temp = this.dataPosition.managerToken;
            if (temp == null)
            {
                temp = new AssemblyDesigner(activeManager, dataPosition, nextFilter);
                this.dataPosition.managerToken = temp;
            }
            else
            {
                temp.activeManager = activeManager;
                temp.dataPosition = dataPosition;
                temp.nextFilter = nextFilter;
            }
            this.dataPosition = this.dataPosition.managerToken;

            return temp;
        }

        /// <summary>
        /// Rewinds so existing nodes are overwritten before any new allocation.
        /// </summary>
        internal void OrderProject()
        {
            this.dataPosition = this.activeManager;
        }

        internal void IncreaseStream()
        {
            // New all-zero head node; earlier nodes are released.
            this.activeManager = this.dataPosition = new AssemblyDesigner(0,0, 0);
        }
    }
}
