/*
 * Rasterizes a contour whose coordinates are fixed-point with 8 fractional bits into grid cells
 * that are each 256 units square. DisconnectDeployment starts a subpath and ListView draws a line
 * from the current point. RenderLine splits each line into cell rows, and RenderHorizontalLine
 * splits each row piece into cells, handing every touched cell a signed vertical delta and an area
 * term. Cells with nonzero accumulators are chained from firstCell in creation order. BuildMenu
 * then buckets them into rows sorted by x, RegisterBitmap returns one row's chain, and JoinMenu
 * resets everything.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Contour cell rasterizer.
    /// </summary>
    internal class DockingPaneConverter
    {
        /// <summary>
        /// The cell currently taking contributions. It joins the chain only when another cell
        /// replaces it or when BuildMenu flushes it.
        /// </summary>
        private PathDictionary currentCell;
        private DialogAttribute cellFactory;
        /// <summary>
        /// The last point given, in fixed-point units; the next line starts here.
        /// </summary>
        private int currentX;
        private int currentY;
        /// <summary>
        /// Lowest x cell.
        /// </summary>
        internal int optionsDisposed;
        /// <summary>
        /// Lowest y cell.
        /// </summary>
        internal int addressInstance;
        /// <summary>
        /// Highest x cell.
        /// </summary>
        internal int previousTimer;
        /// <summary>
        /// Highest y cell.
        /// </summary>
        internal int activeVersion;
        private bool sorted;
        private PathDictionary lastCell;
        private PathDictionary firstCell;
        /// <summary>
        /// Row buckets indexed by cell y minus addressInstance. Each entry heads a chain, linked
        /// through optionsDisposed, in ascending x.
        /// </summary>
        private PathDictionary[] sortedRows;

        internal DockingPaneConverter(DialogAttribute cellFactory)
        {
            // Sentinel head of the creation-order chain; its previousTimer link is the first real
            // cell.
            firstCell = new PathDictionary(0x7FFF, 0x7FFF, 0, 0);
            this.cellFactory = cellFactory;
            // Starting with an empty array lets JoinMenu clear it before any rows exist.
            sortedRows = new PathDictionary[0];
            JoinMenu();
        }

        /// <summary>
        /// Gets a value indicating whether the cells are sorted.
        /// </summary>
        internal bool EditForm
        {
            get
            {
                return sorted;
            }
        }

        /// <summary>
        /// Gets a value indicating whether any cell has been added.
        /// </summary>
        internal bool CloneAddin
        {
            get
            {
                // JoinMenu sets optionsDisposed to int.MaxValue, and the first cell change in
                // SetCurrentCell lowers it.
                return optionsDisposed != 0x7FFFFFFF;
            }
        }

        /// <summary>
        /// Gets the first cell of the contour.
        /// </summary>
        internal PathDictionary OrderPartition
        {
            get
            {
                return firstCell.previousTimer;
            }
        }

        private void SetCurrentCell(int x, int y)
        {
            // Moving to a different cell flushes the old cell and creates a fresh empty one.
            // Staying in the same cell keeps adding to it, and only a change extends the bounds.
            if (currentCell.firstLock != x || currentCell.lastSession != y)
            {
                AddCurrentCell();
                currentCell = cellFactory.ClearAction(x, y, 0, 0);

                if (x < optionsDisposed)
                {
                    optionsDisposed = x;
                }
                if (x > previousTimer)
                {
                    previousTimer = x;
                }
                if (y < addressInstance)
                {
                    addressInstance = y;
                }
                if (y > activeVersion)
                {
                    activeVersion = y;
                }
            }
        }

        private void AddCurrentCell()
        {
            // A cell whose two accumulators are both zero adds nothing and is dropped. Any other
            // cell is appended after lastCell, the tail of the chain.
            if (currentCell.activeFilter != 0 || currentCell.firstContainer != 0)
            {
                lastCell.previousTimer = currentCell;
                lastCell = currentCell;
            }
        }

        /// <summary>
        /// Distributes the part of a line that lies inside cell row ey. x1 and x2 are full
        /// fixed-point x values; y1 and y2 are fractions within the row, from 0 to 256.
        /// </summary>
        private void RenderHorizontalLine(int ey, int x1, int y1, int x2, int y2)
        {
            int ex1 = x1 >> 8;
            int ex2 = x2 >> 8;
            int fx1 = x1 & 0xFF;
            int fx2 = x2 & 0xFF;
            // With no vertical change there is nothing to add, so only the current cell moves to
            // the end cell.
            if (y1 == y2)
            {
                SetCurrentCell(ex2, ey);
                return;
            }
            int delta;
            if (ex1 == ex2)
            {
                delta = y2 - y1;
                // When both ends are in one cell, there is a single contribution whose area term
                // is the sum of the two x fractions times delta.
                currentCell.ProcessAssistant(delta, (fx1 + fx2) * delta);
                return;
            }
            // p is the vertical amount up to the first cell boundary, scaled by dx. For a line
            // going left, the distance to the boundary is fx1 instead, and first becomes 0.
            int p = (256 - fx1) * (y2 - y1);
            int first = 256;
            int dx;
            int incr = 1;
            dx = x2 - x1;
            if (dx < 0)
            {
                p = fx1 * (y2 - y1);
                first = 0;
                incr = -1;
                dx = -dx;
            }
            delta = p / dx;
            int lift;
            int mod = p % dx;
            // C# division truncates toward zero, so a negative remainder is corrected to give
            // floor division with 0 <= mod < dx.
            if (mod < 0)
            {
                delta--;
                mod += dx;
            }
            currentCell.ProcessAssistant(delta, (fx1 + first) * delta);
            ex1 += incr;
            SetCurrentCell(ex1, ey);
            y1 += delta;
            if (ex1 != ex2)
            {
                // y1 has already advanced by delta, so y2 - y1 + delta is the whole rise of the
                // row, and lift is the rise for each full cell of 256 units.
                p = 256 * (y2 - y1 + delta);
                lift = p / dx;
                int rem = p % dx;
                if (rem < 0)
                {
                    lift--;
                    rem += dx;
                }
                mod -= dx;
                // An error accumulator gives each full cell lift or lift + 1, so the parts add up
                // exactly. Example: x from 384 to 832 with a rise from 0 to 256 gives dx 448; the
                // first cell gets 73, the middle cell 146 and the last cell 37, for a total of
                // 256.
                while (ex1 != ex2)
                {
                    delta = lift;
                    mod += rem;
                    if (mod >= 0)
                    {
                        mod -= dx;
                        delta++;
                    }
                    currentCell.ProcessAssistant(delta, 256 * delta);
                    y1 += delta;
                    ex1 += incr;
                    SetCurrentCell(ex1, ey);
                }
            }
            delta = y2 - y1;
            // The last cell takes whatever rise remains, so rounding never loses units.
            currentCell.ProcessAssistant(delta, (fx2 + 256 - first) * delta);
        }

        private void RenderLine(int x1, int y1, int x2, int y2)
        {
            // Lines with |dx| at or above 2^22 are halved recursively. This keeps 256 * dx below
            // 2^30, so products such as p fit in an int.
            int dxLimit = 4194304;

            int dx = x2 - x1;

            if (dx >= dxLimit || dx <= -dxLimit)
            {
                // Draws the line as two halves, each within the limit, and returns.
                int cx = (x1 + x2) >> 1;
                int cy = (y1 + y2) >> 1;
                RenderLine(x1, y1, cx, cy);
                RenderLine(cx, cy, x2, y2);
                return;
            }

            int dy;
            int ey1;
            int ey2;
            int fy1;
            int fy2;
            int x;
            int xTo;
            int p;
            int rem;
            int mod;
            int lift;
            int delta;
            int first;
            int incr;

            dy = y2 - y1;

            ey1 = y1 >> 8;
            ey2 = y2 >> 8;
            fy1 = y1 & 0xff;
            fy2 = y2 & 0xff;

            // If the whole line lies in one cell row, it goes straight to RenderHorizontalLine.
            if (ey1 == ey2)
            {
                RenderHorizontalLine(ey1, x1, fy1, x2, fy2);
                return;
            }
            incr = 1;

            // For a vertical line every row uses the same cell column, and twoFx, twice the x
            // fraction, is the area term per unit of delta.
            if (dx == 0)
            {
                int ex = x1 >> 8;
                int twoFx = (x1 - (ex << 8)) << 1;
                first = 256;
                if (dy < 0)
                {
                    first = 0;
                    incr = -1;
                }
                // The first partial row runs to the boundary, each full row adds 256 (or -256
                // going up), and the last row adds the rest. Example: y from 384 to 832 gives 128,
                // then 256, then 64, totalling 448.
                delta = first - fy1;
                currentCell.ProcessAssistant(delta, twoFx * delta);
                ey1 += incr;
                SetCurrentCell(ex, ey1);
                delta = first + first - 256;
                int area = twoFx * delta;
                while (ey1 != ey2)
                {
                    currentCell.DisposeResource(delta, area);
                    ey1 += incr;
                    SetCurrentCell(ex, ey1);
                }
                delta = fy2 - 256 + first;
                currentCell.ProcessAssistant(delta, twoFx * delta);
                return;
            }

            // p is the x travel to the first row boundary, scaled by dy. Upward lines use fy1
            // instead and negate dy, so dy is positive for the divisions.
            p = (256 - fy1) * dx;
            first = 256;
            if (dy < 0)
            {
                p = fy1 * dx;
                first = 0;
                incr = -1;
                dy = -dy;
            }

            delta = p / dy;
            mod = p % dy;
            if (mod < 0)
            {
                delta--;
                mod += dy;
            }

            x = x1 + delta;
            RenderHorizontalLine(ey1, x1, fy1, x, first);
            ey1 += incr;
            SetCurrentCell(x >> 8, ey1);

            if (ey1 != ey2)
            {
                p = 256 * dx;
                lift = p / dy;
                rem = p % dy;
                if (rem < 0)
                {
                    lift--;
                    rem += dy;
                }
                mod -= dy;
                while (ey1 != ey2)
                {
                    delta = lift;
                    mod += rem;
                    if (mod >= 0)
                    {
                        mod -= dy;
                        delta++;
                    }
                    xTo = x + delta;
                    // Full rows are crossed from fraction 256 - first to fraction first: 0 to 256
                    // going down and 256 to 0 going up. x advances by lift or lift + 1 for each
                    // row.
                    RenderHorizontalLine(ey1, x, 256 - first, xTo, first);
                    x = xTo;
                    ey1 += incr;
                    SetCurrentCell(x >> 8, ey1);
                }
            }
            // The last row runs from its entry edge to the true end point, so the rounding of the
            // x steps still ends exactly at x2.
            RenderHorizontalLine(ey1, x, 256 - first, x2, fy2);
        }

        /// <summary>
        /// Resets the contour.
        /// </summary>
        internal void JoinMenu()
        {
            // Unlinks the chain, clears the row buckets while keeping their capacity, and sets the
            // bounds to extremes so that the first cell sets them.
            firstCell.previousTimer = null;
            lastCell = firstCell;

            System.Array.Clear(sortedRows, 0, sortedRows.Length);

            // The current cell starts as a placeholder at 0x7FFF, 0x7FFF. The first change to a
            // different cell flushes it, and it is dropped if it is empty.
            currentCell = cellFactory.ClearAction(0x7FFF, 0x7FFF, 0, 0);

            currentX = 0;
            currentY = 0;

            optionsDisposed = int.MaxValue;
            addressInstance = int.MaxValue;
            previousTimer = int.MinValue;
            activeVersion = int.MinValue;

            sorted = false;
        }

        /// <summary>
        /// Is called before new contour part is moved to.
        /// </summary>
        internal void DisconnectDeployment(int x, int y)
        {
            // A move made after BuildMenu starts a new contour instead of adding to the sorted
            // one.
            if (sorted)
            {
                JoinMenu();
            }

            // A move only selects the cell; nothing is accumulated.
            SetCurrentCell(x >> 8, y >> 8);

            currentX = x;
            currentY = y;
        }

        /// <summary>
        /// Is called when drawing a line to the given point.
        /// </summary>
        internal void ListView(int x, int y)
        {
            RenderLine(currentX, currentY, x, y);
            currentX = x;
            currentY = y;
            // New cells invalidate the sort, so BuildMenu must run again.
            sorted = false;
        }

        /// <summary>
        /// Is called to get sorted list of the contour cells.
        /// </summary>
        internal void BuildMenu()
        {
            if (sorted)
            {
                return;
            }

            // Flushes the current cell so that the last cell touched is included.
            AddCurrentCell();

            // With no cells, this returns and leaves sorted false.
            if (firstCell.previousTimer == null)
            {
                return;
            }
            // If the rows reach below zero while the highest row is above zero, this returns
            // without sorting and leaves sorted false.
            if (activeVersion > 0)
            {
                if (addressInstance < 0)
                {
                    return;
                }
            }
            int rowCount = activeVersion - addressInstance + 1;
            // The bucket array only grows, so it is reused from one contour to the next.
            if (sortedRows.Length < rowCount)
            {
                sortedRows = new PathDictionary[rowCount];
            }

            for (PathDictionary source = firstCell.previousTimer; source != null; source = source.previousTimer)
            {
                if (sortedRows[source.lastSession - addressInstance] == null)
                {
                    sortedRows[source.lastSession - addressInstance] = source;
                }
                else
                {
                    PathDictionary previousLink = null;
                    PathDictionary link = sortedRows[source.lastSession - addressInstance];
                    // Inserts by x. The walk stops at the first cell whose x is not smaller, so a
                    // cell with an equal x goes ahead of the ones already there.
                    while (link != null && link.firstLock < source.firstLock)
                    {
                        previousLink = link;
                        link = link.optionsDisposed;
                    }
                    if (previousLink == null)
                    {
                        source.optionsDisposed = link;
                        sortedRows[source.lastSession - addressInstance] = source;
                    }
                    else
                    {
                        previousLink.optionsDisposed = source;
                        source.optionsDisposed = link;
                    }
                }
            }
            sorted = true;
        }

        internal PathDictionary RegisterBitmap(uint y)
        {
            // Requires that BuildMenu has sorted and that y lies between addressInstance and
            // activeVersion; a row with no cells gives null. The mix of uint and int is evaluated
            // as long.
            return sortedRows[y - addressInstance];
        }
    }
}
