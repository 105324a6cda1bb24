/*
 * Holds one rasterizer cell: integer x and y, plus accumulated cover and area values. The three
 * links let one cell sit in three separate chains at once. SolutionOptions chains cells through
 * nodeAvailable for reuse. TreeNodeInfo uses addressInstance for the order in which cells were
 * filled, and namesPosition for the x-sorted list of a row.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class ContextStream
    {
        internal int keywordsInstance;

        internal int valuesID;

        internal int userDataHandle;

        internal int logInitialized;

        internal ContextStream namesPosition;

        internal ContextStream nodeAvailable;

        internal ContextStream addressInstance;

        internal ContextStream(int x, int y, int cover, int area)
        {
            this.keywordsInstance = x;
            this.valuesID = y;
            this.logInitialized = area;
            this.userDataHandle = cover;
        }

        internal void AllocateTemplate(int x, int y, int cover, int area)
        {
            this.keywordsInstance = x;
            this.valuesID = y;
            this.logInitialized = area;
            this.userDataHandle = cover;
        }

        internal void RemoveAssistant(int x, int y)
        {
            this.keywordsInstance = x;
            this.valuesID = y;
        }

        /// <summary>
        /// Overwrites cover and area, whereas OpenMenuItem adds to them; adding 5 and 40 to a cell
        /// holding 3 and 10 gives 8 and 50.
        /// </summary>
        internal void UpdateMethod(int cover, int area)
        {
            logInitialized = area;
            userDataHandle = cover;
        }

        internal void OpenMenuItem(int cover, int area)
        {
            logInitialized += area;
            userDataHandle += cover;
        }
    }
}
