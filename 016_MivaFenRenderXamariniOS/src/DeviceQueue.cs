/*
 * One rasterizer cell holds its cell x and y and accumulated cover and area. It has two links:
 * addressMap chains the cells of a sorted row by x, and childSession chains cells in creation
 * order. FreePane overwrites cover and area, while ConnectPage adds to them so that several line
 * pieces in one cell sum.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class DeviceQueue
    {
        internal int uriCollection;
        internal int containerCache;
        internal int filterInitialized;
        internal int nextVersion;
        internal DeviceQueue addressMap;
        internal DeviceQueue filterID;
        internal DeviceQueue childSession;

        /// <summary>
        /// The parameters are in cover-then-area order, stored in filterInitialized and nextVersion
        /// respectively.
        /// </summary>
        internal DeviceQueue(int x, int y, int cover, int area)
        {
            this.uriCollection = x;
            this.containerCache = y;
            this.nextVersion = area;
            this.filterInitialized = cover;
        }
        internal void NavigateAssembly(int x, int y, int cover, int area)
        {
            this.uriCollection = x;
            this.containerCache = y;
            this.nextVersion = area;
            this.filterInitialized = cover;
        }
        internal void SearchTreeNode(int x, int y)
        {
            this.uriCollection = x;
            this.containerCache = y;
        }
        internal void FreePane(int cover, int area)
        {
            this.nextVersion = area;
            this.filterInitialized = cover;
        }
        internal void ConnectPage(int cover, int area)
        {
            this.nextVersion += area;
            this.filterInitialized += cover;
        }
    }
}
