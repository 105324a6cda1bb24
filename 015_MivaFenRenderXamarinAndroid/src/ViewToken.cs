/*
 * Supplies reusable cells for the coverage accumulator. NetworkTable keeps FunctionProvider
 * objects chained through generatorCount behind a sentinel head. ResolvePage reuses the next cell
 * on the chain or appends a new one, and ViewConnection rewinds so later requests overwrite
 * earlier cells instead of allocating.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class NetworkTable
    {
        FunctionProvider firstCell;
        FunctionProvider currentCell;
        internal NetworkTable()
        {
            IncreaseControl();
        }

        /// <summary>
        /// Reuse clears the row and list links but keeps generatorCount, so the pool chain
        /// survives.
        /// </summary>
        internal FunctionProvider ResolvePage(int x, int y, int cover, int area)
        {
            FunctionProvider cell = currentCell.generatorCount;
            if (cell == null)
            {
                cell = new FunctionProvider(x, y, cover, area);
                currentCell.generatorCount = cell;
            }
            else
            {
                cell.currentWindow = x;
                cell.managerLength = y;
                cell.currentMessage = cover;
                cell.caption = area;
                cell.colorSet = null;
                cell.keywords = null;
            }
            currentCell = currentCell.generatorCount;
            return cell;
        }

        /// <summary>
        /// Cells handed out before a rewind get overwritten by later requests.
        /// </summary>
        internal void ViewConnection()
        {
            currentCell = firstCell;
        }

        /// <summary>
        /// Drops the whole chain; the head is a sentinel that ResolvePage never returns.
        /// </summary>
        internal void IncreaseControl()
        {
            firstCell = currentCell = new FunctionProvider(32767, 32767, 0, 0);
        }
    }

    internal class FunctionProvider
    {
        /// <summary>
        /// currentWindow and managerLength are the cell x and y, currentMessage is cover and
        /// caption is area.
        /// </summary>
        internal int currentWindow, managerLength, currentMessage, caption;
        /// <summary>
        /// colorSet links a sorted row, generatorCount the pool chain, and keywords the committed
        /// list.
        /// </summary>
        internal FunctionProvider colorSet, generatorCount, keywords;

        internal FunctionProvider(int x, int y, int cover, int area)
        {
            currentWindow = x;
            managerLength = y;
            caption = area;
            currentMessage = cover;
        }

        internal void ToggleView(int x, int y, int cover, int area)
        {
            currentWindow = x;
            managerLength = y;
            caption = area;
            currentMessage = cover;
        }

        internal void CloneLine(int x, int y)
        {
            currentWindow = x;
            managerLength = y;
        }

        /// <summary>
        /// Overwrites cover and area, while HideDockingPane adds to them.
        /// </summary>
        internal void ReduceSymbol(int cover, int area)
        {
            caption = area;
            currentMessage = cover;
        }

        internal void HideDockingPane(int cover, int area)
        {
            caption += area;
            currentMessage += cover;
        }
    }
}
