/*
 * Holds a mutable rectangle: previousFilter and firstValues are its x and y, lockHandle is its
 * width and nextPath is its height. The constructor or InsertNetwork sets all four together, while
 * SearchDeployment sets only the position and ClonePackage sets only the size.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ConfigResolver
    {
        internal int previousFilter;
        internal int firstValues;
        internal int lockHandle;
        internal int nextPath;

        internal ConfigResolver childManager;
        internal ConfigResolver variableDisposed;
        internal ConfigResolver urlPosition;
        internal ConfigResolver(int x, int y, int width, int height)
        {
            this.previousFilter = x;
            this.firstValues = y;
            this.nextPath = height;
            this.lockHandle = width;
        }

        internal void InsertNetwork(int x, int y, int width, int height)
        {
            this.previousFilter = x;
            this.firstValues = y;
            this.nextPath = height;
            this.lockHandle = width;
        }
        internal void SearchDeployment(int x, int y)
        {
            this.previousFilter = x;
            this.firstValues = y;
        }
        internal void ClonePackage(int width, int height)
        {
            nextPath = height;
            lockHandle = width;
        }
        /// <summary>
        /// Adds the arguments to the current size rather than replacing it, so a width of 100 grown
        /// by 20 gives 120; negative values shrink it.
        /// </summary>
        internal void DisconnectPartition(int width, int height)
        {
            nextPath += height;
            lockHandle += width;
        }
    }
}
