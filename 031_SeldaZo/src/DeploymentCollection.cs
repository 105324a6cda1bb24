/*
 * Holds one raster cell for IconInfo: integer cell coordinates (fontToken as x, nextNode as y), an
 * accumulated cover (currentData) and area (parentId), and link fields. IconInfo chains cells
 * through categoryHeader in commit order and through syncObjectCache within a sorted row.
 */
namespace SeldaZo
{
    internal class DeploymentCollection
    {
        internal int fontToken;
        internal int nextNode;
        internal int currentData;
        internal int parentId;

        /// <summary>
        /// Next cell in the same row, set once IconInfo.ReplaceDirectory has sorted the row by x.
        /// </summary>
        internal DeploymentCollection syncObjectCache;
        internal DeploymentCollection propStoreInstance;
        /// <summary>
        /// Next cell in IconInfo's list of committed cells.
        /// </summary>
        internal DeploymentCollection categoryHeader;

        internal DeploymentCollection(int x, int y, int cover, int area)
        {
            this.fontToken = x;
            this.nextNode = y;

            this.parentId = area;
            this.currentData = cover;
        }

        internal void ShowAspect(int x, int y, int cover, int area)
        {
            this.fontToken = x;
            this.nextNode = y;

            this.parentId = area;
            this.currentData = cover;
        }

        internal void DetachAssembly(int x, int y)
        {
            this.fontToken = x;
            this.nextNode = y;
        }

        /// <summary>
        /// Overwrites cover and area. IconInfo only calls it on newly created cells whose values
        /// are still zero.
        /// </summary>
        internal void ChangeWindow(int cover, int area)
        {
            this.parentId = area;
            this.currentData = cover;
        }

        /// <summary>
        /// Adds to cover and area instead of replacing them, so every edge piece crossing the same
        /// cell sums up there.
        /// </summary>
        internal void DeleteAssembly(int cover, int area)
        {
            this.parentId += area;
            this.currentData += cover;
        }
    }
}
