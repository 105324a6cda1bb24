/*
 * A mutable rectangle record. The constructor and DeploySymbol store x in uriCount, y in
 * pathToken, width in filterLength and height in variableToken. Three further fields refer to
 * other instances.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ProcessQueue
    {
        internal int uriCount;
        internal int pathToken;
        internal int filterLength;
        internal int variableToken;

        internal ProcessQueue lastWrapper;
        internal ProcessQueue captionCollection;
        internal ProcessQueue outputHeader;

        internal ProcessQueue(int x, int y, int width, int height)
        {
            this.uriCount = x;
            this.pathToken = y;
            this.variableToken = height;
            this.filterLength = width;
        }

        internal void DeploySymbol(int x, int y, int width, int height)
        {
            this.uriCount = x;
            this.pathToken = y;
            this.variableToken = height;
            this.filterLength = width;
        }

        /// <summary>
        /// Moves the rectangle and leaves its size unchanged.
        /// </summary>
        internal void FindToolbox(int x, int y)
        {
            this.uriCount = x;
            this.pathToken = y;
        }

        internal void SplitDatabase(int width, int height)
        {
            this.variableToken = height;
            this.filterLength = width;

        }

        /// <summary>
        /// Adds the deltas to the size, so (-2, 3) narrows the width by 2 and raises the height by
        /// 3.
        /// </summary>
        internal void FindPath(int deltaWidth, int deltaHeight)
        {
            this.variableToken += deltaHeight;
            this.filterLength += deltaWidth;
        }
    }
}
