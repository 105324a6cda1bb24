/*
 * Holds an integer rectangle: logLength and sessionHandle take x and y, currentLock the width and
 * lastPath the height, with three references for linking to other instances. The methods overwrite
 * position, size or both in place; only InsertDrive adds to what is already stored.
 */
namespace MivaFen.Render.Mono
{
    internal class ActionLoader
    {
        internal int logLength;
        internal int sessionHandle;
        internal int currentLock;
        internal int lastPath;
        internal ActionLoader namesCollection;
		internal ActionLoader reasonID;
        internal ActionLoader versionSet;

        internal ActionLoader(int x, int y, int width, int height)
        {
            this.logLength = x;
            this.sessionHandle = y;
            this.lastPath = height;
            this.currentLock = width;
        }

        internal void FindStub(int x, int y, int width, int height)
        {
            this.logLength = x;
            this.sessionHandle = y;
            this.lastPath = height;
            this.currentLock = width;
        }

        internal void SelectPartition(int x, int y)
        {
            this.logLength = x;
            this.sessionHandle = y;
        }

        internal void DisconnectPane(int width, int height)
        {
            this.lastPath = height;
            this.currentLock = width;
        }

        /// <summary>
        /// Adds the deltas to the stored size, so width 10 after InsertDrive(5, -2) becomes 15
        /// while the height drops by 2.
        /// </summary>
        internal void InsertDrive(int width, int height)
        {
            this.lastPath += height;
            this.currentLock += width;
        }
    }
}
