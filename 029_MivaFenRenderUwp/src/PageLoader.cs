/*
 * Holds a rectangle as position and size, linked to other PageLoader nodes through left, right and
 * up. Its methods overwrite the whole rectangle, only the position or only the size, or grow the
 * size by deltas. None of them changes the links.
 */
namespace MivaFen.Render.Uwp
{
    internal class PageLoader
    {
        internal int x;
        internal int y;
        internal int width;
        internal int height;
        internal PageLoader left;
        internal PageLoader right;
        internal PageLoader up;

        internal PageLoader(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.height = height;
            this.width = width;
        }

        internal void ClosePage(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.height = height;
            this.width = width;
        }

        internal void CloseServer(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        internal void ReplaceTreeNode(int width, int height)
        {
            this.height = height;
            this.width = width;
        }

        /// <summary>
        /// Adds to the current size, so width 10 grown by 5 becomes 15.
        /// </summary>
        internal void DisconnectStream(int width, int height)
        {
            this.height += height;
            this.width += width;
        }
    }
}
