/*
 * Recycles ContextStream cells through a chain linked by nodeAvailable, so rendering can reuse
 * cells instead of allocating new ones. LoadCommand moves currentCell one link forward, refilling
 * the next cell or appending a new one. RebuildConfig rewinds to the sentinel, so later
 * LoadCommand calls overwrite cells that were handed out earlier. EditToolbox starts a fresh
 * chain.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class SolutionOptions
    {
        private ContextStream firstCell;

        private ContextStream currentCell;

        internal SolutionOptions()
        {
            EditToolbox();
        }

        internal ContextStream LoadCommand(int x, int y, int cover, int area)
        {
            // A reused cell keeps its nodeAvailable link, so the rest of the chain stays
            // reachable. Only its coordinates, its values and the two list links are reset.
            ContextStream cell = this.currentCell.nodeAvailable;
            if (cell == null)
            {
                cell = new ContextStream(x, y, cover, area);
                this.currentCell.nodeAvailable = cell;
            }
            else
            {
                cell.keywordsInstance = x;
                cell.valuesID = y;
                cell.userDataHandle = cover;
                cell.logInitialized = area;
                cell.namesPosition = null;
                cell.addressInstance = null;
            }
            this.currentCell = this.currentCell.nodeAvailable;
            return cell;
        }

        internal void RebuildConfig()
        {
            currentCell = firstCell;
        }

        internal void EditToolbox()
        {
            // The sentinel at (32767, 32767) with zero values is never handed out by LoadCommand;
            // it only anchors the chain.
            firstCell = (currentCell = new ContextStream(32767, 32767, 0, 0));
        }
    }
}
