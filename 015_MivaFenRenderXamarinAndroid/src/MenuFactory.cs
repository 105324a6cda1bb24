/*
 * Keeps a reusable singly linked chain of points behind a head node at (0, 0, 0). ReplaceVector
 * writes the next point, either reusing the existing node after current or appending a new one,
 * then advances current. ExitTreeNode rewinds to the head so later writes overwrite from the
 * start, and ProcessVector begins a fresh chain.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class MenuFactory
    {
        private TreeNodeSite head;
        private TreeNodeSite current;
        internal MenuFactory()
        {
            ProcessVector();
        }
        internal TreeNodeSite ReplaceVector(double x, double y, int kind)
        {
            TreeNodeSite dsPoint = current.idPosition;
            if (dsPoint == null)
            {
                dsPoint = new TreeNodeSite(x, y, kind);
                current.idPosition = dsPoint;
            }
            else
            {
                dsPoint.wrapperHandle = x;
                dsPoint.previousReason = y;
                dsPoint.pathCount = kind;
            }

            // Nodes past current keep stale values after a rewind, so callers must track how many
            // points they wrote.
            current = current.idPosition;

            return dsPoint;
        }

        internal void ExitTreeNode()
        {
            current = head;
        }

        internal void ProcessVector()
        {
            head = current = new TreeNodeSite(0, 0, 0);
        }
    }
    internal class TreeNodeSite : SymbolDesigner
    {
        internal int pathCount;
        internal TreeNodeSite idPosition;

        internal TreeNodeSite(double x, double y, int kind)
            : base(x, y)
        {
            pathCount = kind;
        }
    }
}
