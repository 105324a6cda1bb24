/*
 * Holds one pixel cell: x (rootManager), y (fontHeader), cover (fontList) and area (lastHandler).
 * colorSet links the cells of a sorted row, and dataCollection links cells in creation order.
 */
namespace MivaFen.Render.Mono
{
    
    internal class IconInfo
    {
        
        internal int rootManager;

        
        internal int fontHeader;

        
        internal int fontList;

        
        internal int lastHandler;

        
        internal IconInfo colorSet;

        
        internal IconInfo activeTimer;

        
        internal IconInfo dataCollection;

        
        internal IconInfo(int x, int y, int cover, int area)
        {
            this.rootManager = x;
            this.fontHeader = y;
            this.lastHandler = area;
            this.fontList = cover;
        }

        
        internal void TestActivator(int x, int y, int cover, int area)
        {
            this.rootManager = x;
            this.fontHeader = y;
            this.lastHandler = area;
            this.fontList = cover;
        }

        
        internal void ToggleContext(int x, int y)
        {
            this.rootManager = x;
            this.fontHeader = y;
        }

        
        internal void SelectPage(int cover, int area)
        {
            lastHandler = area;
            fontList = cover;
        }

        
        /// <summary>
        /// Adds a line piece's contribution, so every piece crossing the cell sums into its cover
        /// and area; SelectPage overwrites instead.
        /// </summary>
        internal void QuoteMenu(int cover, int area)
        {
            lastHandler += area;
            fontList += cover;
        }
    }
}
