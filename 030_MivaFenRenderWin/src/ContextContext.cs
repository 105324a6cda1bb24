namespace MivaFen.Render.Win
{
    /// <summary>
    /// Reusable singly linked list of NodeProvider nodes, kept to avoid allocating per use.
    /// </summary>
    internal class ContextContext
    {
        private NodeProvider activeManager;
        private NodeProvider dataPosition;

        internal ContextContext()
        {
            this.IncreaseStream();
        }

        /// <summary>
        /// Reuses the node after the cursor if one exists, otherwise appends a new one. The cursor
        /// then moves onto it.
        /// </summary>
        internal NodeProvider BuildMenu(int activeManager, int dataPosition, int nextFilter, int managerToken)
        {
            NodeProvider temp = this.dataPosition.currentLock;
            if (temp == null)
            {
                temp = new NodeProvider(activeManager, dataPosition, nextFilter, managerToken);
                this.dataPosition.currentLock = temp;
            }
            else
            {
                temp.activeManager = activeManager;
                temp.dataPosition = dataPosition;
                temp.nextFilter = nextFilter;
                temp.managerToken = managerToken;
                // A reused node keeps its old links until these two are cleared.
                temp.parentVersion = null;
                temp.filterHandle = null;
            }
            this.dataPosition = this.dataPosition.currentLock;
            return temp;
        }

        /// <summary>
        /// Rewinds the cursor to the head so later BuildMenu calls overwrite existing nodes.
        /// </summary>
        internal void OrderProject()
        {
            this.dataPosition = this.activeManager;
        }

        internal void IncreaseStream()
        {
            // Drops every node and starts a new head. Its coordinates 0x7FFF and zero sizes make
            // it a sentinel, not returned data.
            this.activeManager = this.dataPosition = new NodeProvider(0x7FFF, 0x7FFF, 0, 0);
        }
    }
}
