namespace SeldaZo
{
    /// <summary>
    /// Maintains a factory that produces cell lists for use in rendering
    /// tasks.
    /// </summary>
    internal class AddinDictionary
    {
        #region members
        /// <summary>
        /// The first cell list from the factory since the most recent reset.
        /// </summary>
        private MenuList head;

        /// <summary>
        /// The cell list most recently produced by the factory.
        /// </summary>
        private MenuList current;
        #endregion

        #region methods

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        internal AddinDictionary()
        {
            CloseDomain();
        }

        /// <summary>
        /// Creates a new cell list, or recycles an existing one, and appends it
        /// to the tail of the factory's list.
        /// </summary>
        internal MenuList UnregisterPane(int x, int y, int cover, int area)
        {
            // Nodes after current survive a rewind. The next one is reused if present; otherwise a
            // new one is linked in, so the chain only grows.
            MenuList cell = current.variableID;
            if (cell == null)
            {
                cell = new MenuList(x, y, cover, area);
                current.variableID = cell;
            }
            else
            {
                // Row and list links are cleared so that a reused cell carries no links from its
                // previous use.
                cell.uriInitialized = x;
                cell.generatorDisposed = y;
                cell.childVersion = cover;
                cell.previousCaption = area;
                cell.activeSession = null;
                cell.addressToken = null;
            }
            current = current.variableID;
            return cell;
        }

        /// <summary>
        /// Rewinds the factory to its first cell list, so that all produced
        /// cell lists are recycled the next time cell lists are needed.
        /// </summary>
        internal void DisposeMemory()
        {
            // Cells handed out before the rewind are overwritten by later calls, so they must no
            // longer be in use.
            current = head;
        }

        /// <summary>
        /// Resets the factory to its initial state.
        /// </summary>
        internal void CloseDomain()
        {
            // head is a placeholder that is never handed out; each call to UnregisterPane returns
            // the node after current.
            head = current = new MenuList(32767, 32767, 0, 0);
        }
        #endregion
    }
}
