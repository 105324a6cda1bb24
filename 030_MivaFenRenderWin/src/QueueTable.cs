/*
 * Reuses a singly linked chain of PageDesigner points so repeated curve flattening does not
 * allocate a node per point. SplitDockingPane returns the node after the cursor, creating it only
 * at the end of the chain. IncreaseXmlFile rewinds the cursor so the next pass overwrites existing
 * nodes. NavigateSelection discards the chain for a new placeholder head, which is never returned.
 */
using System.Resources;

namespace MivaFen.Render.Win
{
    #region QueueTable

    internal class QueueTable
    {
        #region Fields

        private PageDesigner first;
        private PageDesigner current;

        #endregion

        #region Construstors
        internal QueueTable()
        {
            NavigateSelection();
        }

        #endregion

        #region Methods

        internal PageDesigner SplitDockingPane(double x, double y, int command)
        {
            // A non-null next node comes from an earlier pass and is overwritten rather than
            // replaced.
            PageDesigner container = this.current.handlerEnabled;
            if (container == null)
            {
                container = new PageDesigner(x, y, command);
                this.current.handlerEnabled = container;
            }
            else
            {
                container.versionAvailable = x;
                container.generator = y;
                container.parentCaption = command;
            }

            this.current = this.current.handlerEnabled;
            return container;
        }

        internal void IncreaseXmlFile()
        {
            current = first;
        }

        internal void NavigateSelection()
        {
            first = current = new PageDesigner(0.0, 0.0, 0);
        }

        #endregion

    }

    #endregion
}
