/*
 * Keeps a reusable chain of cells linked through parentLock. UncheckActivity hands out the node
 * after the cursor, resetting it or appending a new one. BatchBuildTemplate rewinds the cursor so
 * the chain is reused, and CloneSelection drops the whole chain.
 */
namespace SeldaZo
{
    internal class PackageLoader
    {
        TextFileInfo head;
        TextFileInfo current;

        internal PackageLoader()
        {
            this.CloneSelection();
        }

        internal TextFileInfo UncheckActivity(int column, int row, int cover, int area)
        {
            var lna = this.current.parentLock;
            if (lna == null)
            {
                lna = new TextFileInfo(column, row, cover, area);
                this.current.parentLock = lna;
            }
            else
            {
                lna.dataPosition = column;
                lna.activeNode = row;
                lna.previousVersion = cover;
                lna.firstUserData = area;
                // Clearing both links stops a reused cell from joining old list or bucket chains;
                // parentLock stays, since it holds the rest of the pool.
                lna.syncObjectHeader = null;
                lna.queryCache = null;
            }
            this.current = this.current.parentLock;
            return lna;
        }

        internal void BatchBuildTemplate()
        {
            this.current = this.head;
        }

        internal void CloneSelection()
        {
            this.head = this.current = new TextFileInfo(32767, 32767, 0, 0);
        }
    }
}
