/*
 * Holds a segment as two integer points, plus three links to other instances of the same type. The
 * methods either overwrite both points, set one point alone, or shift only the second point.
 */
namespace SeldaZo
{
    internal class ActionSite
    {
        internal int addressDisposed;    // X1 coordinate.
        internal int parentSession;    // Y1 coordinate.
        internal int urlDisposed;    // X2 coordinate.
        internal int categoryPosition;    // Y2 coordinate.
        /// <summary>
        /// The three links are plain references, and nothing in this class sets or reads them.
        /// </summary>
        internal ActionSite addressLength;
        internal ActionSite versionDisposed;
        internal ActionSite queryCount;

        internal ActionSite(int x1, int y1, int x2, int y2)
        {
            this.addressDisposed = x1;
            this.parentSession = y1;
            this.categoryPosition = y2;
            this.urlDisposed = x2;
        }

        internal void ChangeVector(int x1, int y1, int x2, int y2)
        {
            this.addressDisposed = x1;
            this.parentSession = y1;
            this.categoryPosition = y2;
            this.urlDisposed = x2;
        }

        internal void ReduceBuilder(int x, int y)
        {
            this.addressDisposed = x;
            this.parentSession = y;
        }

        internal void InsertXmlFile(int x, int y)
        {
            this.categoryPosition = y;
            this.urlDisposed = x;
        }

        /// <summary>
        /// Only the second point moves. For example, (0,0)-(10,5) after ResolveClient(2,-1) becomes
        /// (0,0)-(12,4).
        /// </summary>
        internal void ResolveClient(int dx, int dy)
        {
            this.categoryPosition += dy;
            this.urlDisposed += dx;
        }
    }
}
