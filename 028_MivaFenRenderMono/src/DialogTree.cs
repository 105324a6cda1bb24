/*
 * Hands out point nodes from a reusable chain behind an empty head sentinel; ViewPath rewinds tail
 * so later calls refill existing nodes, and DisableBuilder starts a fresh chain.
 */
namespace MivaFen.Render.Mono
{
    internal class DialogTree
    {

        #region Private Fields

        private DockingPaneLayout head, tail;

        #endregion

        #region Internal Constructors

        internal DialogTree()
        {
            DisableBuilder();
        }

        #endregion

        #region Internal Functions

        internal DockingPaneLayout SortActivator(double x, double y, int flags)
        {
            // A node already linked after tail is reused and overwritten, so nodes handed out
            // before ViewPath change when they are refilled.
            DockingPaneLayout node = tail.variableID;
            if (node != null)
            {
                node.categoryList = x;
                node.parentValues = y;
                node.nodeCache = flags;
            }
            else
                node = new DockingPaneLayout(x, y, flags);
            tail = tail.variableID = node;
            return node;
        }

        internal void ViewPath()
        {
            tail = head;
        }

        internal void DisableBuilder()
        {
            head = tail = new DockingPaneLayout(0, 0, 0);
        }

        #endregion
    }
}
