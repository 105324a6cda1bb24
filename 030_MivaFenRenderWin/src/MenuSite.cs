/*
 * Mutable rectangle record with three links to other MenuSite objects; its methods set the
 * position, the size or both, or grow the size by adding.
 */
namespace MivaFen.Render.Win
{
    internal class MenuSite
    {
        internal int activeMessage;
        internal int nextReason;
        internal int activeLock;
        internal int caption;
        internal MenuSite colorAvailable;
        internal MenuSite @lock;
        internal MenuSite parentReason;

        /// <summary>
        /// Stores x, y, width and height in activeMessage, nextReason, activeLock and caption.
        /// </summary>
        internal MenuSite(int x, int y, int width, int height)
        {
            this.activeMessage = x;
            this.nextReason = y;
            this.caption = height;
            this.activeLock = width;
        }

        internal void ExtractOutline(int x, int y, int width, int height)
        {
            this.activeMessage = x;
            this.nextReason = y;
            this.caption = height;
            this.activeLock = width;
        }

        internal void ConnectToolbox(int x, int y)
        {
            this.activeMessage = x;
            this.nextReason = y;
        }

        internal void DisconnectControl(int width, int height)
        {
            this.caption = height;
            this.activeLock = width;
        }

        /// <summary>
        /// Adds to the current size, so a negative argument shrinks it.
        /// </summary>
        internal void TestProcess(int width, int height)
        {
            this.caption += height;
            this.activeLock += width;
        }
    }
}
