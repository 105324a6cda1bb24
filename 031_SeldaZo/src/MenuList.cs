/*
 * Holds one cell of coverage data at a pixel position and links it into up to three singly linked
 * chains used by the rasterizer and its recycling factory.
 */
namespace SeldaZo
{
    internal class MenuList
    {
        #region fields
        internal int uriInitialized;
        internal int generatorDisposed;
        internal int childVersion;
        internal int previousCaption;
        /// <summary>
        /// The next cell in the same row, ordered by X, set when the cells are sorted.
        /// </summary>
        internal MenuList activeSession;
        /// <summary>
        /// The next cell in the factory's recycling chain.
        /// </summary>
        internal MenuList variableID;
        /// <summary>
        /// The next cell in the rasterizer's unsorted list of covered cells.
        /// </summary>
        internal MenuList addressToken;
        #endregion

        #region construct
        internal MenuList(int x, int y, int cover, int area)
        {
            uriInitialized = x;
            generatorDisposed = y;
            previousCaption = area;
            childVersion = cover;
        }
        #endregion

        #region methods
        internal void QuoteEmulator(int x, int y, int cover, int area)
        {
            uriInitialized = x;
            generatorDisposed = y;
            previousCaption = area;
            childVersion = cover;
        }

        internal void ClearView(int x, int y)
        {
            uriInitialized = x;
            generatorDisposed = y;
        }

        internal void AddPackage(int cover, int area)
        {
            previousCaption = area;
            childVersion = cover;
        }

        /// <summary>
        /// Adds to the cover and area, whereas AddPackage overwrites them.
        /// </summary>
        internal void PublishTreeNode(int cover, int area)
        {
            previousCaption += area;
            childVersion += cover;
        }
        #endregion
    }
}
