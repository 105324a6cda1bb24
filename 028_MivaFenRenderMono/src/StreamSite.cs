/*
 * Pool of cells linked through pathMap and handed out in order by SplitEmulator, which reuses the
 * next cell when the chain already has one and appends a new one otherwise. RegisterAspect rewinds
 * to the start so the next pass reuses the same cells. CheckToolbox starts a new, empty chain with
 * a sentinel that is never handed out.
 */
namespace MivaFen.Render.Mono
{
    internal class StreamSite
    {
        private DatabaseFactory firstCell;
        private DatabaseFactory currentCell;

        internal StreamSite()
        {
            this.CheckToolbox();
        }

        internal DatabaseFactory SplitEmulator(int x, int y, int cover, int area)
        {
            DatabaseFactory cell = this.currentCell.pathMap;
            if (cell == null)
            {
                cell = new DatabaseFactory(x, y, cover, area);
                this.currentCell.pathMap = cell;
            }
            else
            {
                cell.parentUserData = x;
                cell.urlEnabled = y;
                cell.categoryHeader = cover;
                cell.propStoreHeader = area;
                // Links from a previous pass are cleared so the reused cell joins no stale list or
                // row chain.
                cell.childSyncObject = null;
                cell.propStoreSet = null;
            }
            this.currentCell = this.currentCell.pathMap;
            return cell;
        }

        internal void RegisterAspect()
        {
            this.currentCell = this.firstCell;
        }

        internal void CheckToolbox()
        {
            this.firstCell = this.currentCell = new DatabaseFactory(32767, 32767, 0, 0);
        }

    }
}
