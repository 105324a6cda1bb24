/*
 * Rasterizes lines into anti-aliased cells using fixed point with 8 fractional bits: value >> 8 is
 * the cell and value & 0xff the position inside it. ProcessFunction moves to a point and
 * FreeDeployment adds a line from it. RenderLine splits each line by row and RenderScanline splits
 * each row part by column, adding cover and area to the current cell, while SetCell records
 * finished cells and widens the bounds. CloseResource then buckets the recorded cells by row,
 * sorted by x, for DisableDomain.
 */
using System;
namespace MivaFen.Render.Uwp {
    internal class ImageService {
        private WindowSet currentCell;
        private ConditionEditor cellPool;
        private int lastX;
        private int lastY;
        /// <summary>
        /// Cell bounds: firstNames and colorHandle hold the min and max column, categoryID and
        /// valuesList the min and max row. JoinMenu sets them to the opposite int extremes so the
        /// first cell sets all four.
        /// </summary>
        internal int firstNames;
        internal int categoryID;
        internal int colorHandle;
        internal int valuesList;
        private bool sorted;
        /// <summary>
        /// Last recorded cell; headCell is a sentinel whose colorHandle starts that list.
        /// </summary>
        private WindowSet tailCell;
        private WindowSet headCell;
        private WindowSet[] rowCells;

        internal ImageService(ConditionEditor cellPool) {
            headCell = new WindowSet(32767, 32767, 0, 0);
            this.cellPool = cellPool;
            rowCells = new WindowSet[0];
            JoinMenu();
        }

        internal bool SortActivator
        {
            get { return sorted; }
        }

        internal bool AllocateStream
        {
            get { return firstNames != Int32.MaxValue; }
        }

        internal WindowSet RebuildIcon
        {
            get { return headCell.colorHandle; }
        }

        private void SetCell(int x, int y) {
            // Only a move to another cell records the old one and takes a new one from the pool.
            // Revisiting a column and row later yields a second cell with the same coordinates.
            if (currentCell.lineSet != x || currentCell.colorInitialized != y) {
                RecordCell();
                currentCell = cellPool.ExitEditor(x, y, 0, 0);
                if (x < firstNames) {
                    firstNames = x;
                }
                if (x > colorHandle) {
                    colorHandle = x;
                }
                if (y < categoryID) {
                    categoryID = y;
                }
                if (y > valuesList) {
                    valuesList = y;
                }
            }
        }

        private void RecordCell()
        {
            // Skips the cell already at the tail and any cell whose cover and area are both zero.
            if (currentCell != tailCell && (currentCell.generatorAvailable != 0 || currentCell.cancelInitialized != 0))
            {
                tailCell.colorHandle = currentCell;
                tailCell = currentCell;
            }
        }

        /// <summary>
        /// row is the cell row, x1 and x2 are fixed-point x positions, and fraction1 and fraction2
        /// are the vertical positions inside the row, from 0 to 256. Area adds the two in-cell x
        /// positions times the cover change.
        /// </summary>
        private void RenderScanline (int row, int x1, int fraction1, int x2, int fraction2)
        {
            int c0x = x1 >> 8, c1x = x2 >> 8;
            int c0y = x1 & 0xff, c1y = x2 & 0xff;
            // No vertical change adds no coverage, so only the current cell moves.
            if (fraction1 == fraction2)
            {
                SetCell(c1x, row);
                return;
            }
            if (c0x == c1x)
            {
                // For example, in-cell x of 64 and 192 with fraction1 = 0 and fraction2 = 256
                // gives cover 256 and area (64 + 192) * 256 = 65536.
                int width = fraction2 - fraction1;
                currentCell.SearchToolbox(width, (c0y + c1y) * width);
            }
            else
            {
                // The span crosses cells. The first part reaches the cell edge (256 moving right,
                // 0 moving left) and takes a share of the vertical change proportional to its
                // horizontal distance.
                int dy = (256 - c0y) * (fraction2 - fraction1);
                int yend = 256;
                int dx;
                int xstep = 1;

                dx = x2 - x1;
                if (dx < 0)
                {
                    dy = c0y * (fraction2 - fraction1);
                    yend = 0;
                    xstep = -1;
                    dx = -dx;
                }

                int width = dy / dx;
                int rem = dy % dx;
                // Turns truncating division into floor division so rem stays in 0 .. dx - 1; the
                // same step follows each division that may see a negative product.
                if (rem < 0)
                {
                    width--;
                    rem += dx;
                }

                currentCell.SearchToolbox(width, (c0y + yend) * width);
                int c = fraction1;

                c0x += xstep;
                SetCell(c0x, row);
                c += width;

                if (c0x != c1x)
                {
                    rem -= dx;

                    dy = 256 * (fraction2 - c + width);
                    int yinc = dy / dx;
                    int adjust = dy % dx;
                    if (adjust < 0)
                    {
                        yinc--;
                        adjust += dx;
                    }

                    // Each full cell gets yinc, plus one when the carried remainder turns
                    // non-negative, which spreads the fractional slope across cells; the last cell
                    // takes whatever is left.
                    while (c0x != c1x)
                    {
                        width = yinc;
                        rem += adjust;
                        if (rem >= 0)
                        {
                            rem -= dx;
                            width++;
                        }
                        currentCell.SearchToolbox(width, 256 * width);

                        c += width;
                        c0x += xstep;
                        SetCell(c0x, row);
                    }
                }
                width = fraction2 - c;
                currentCell.SearchToolbox(width, (c1y + 256 - yend) * width);
            }
        }

        private void RenderLine (int x1, int y1, int x2, int y2) {
            // Here dy holds the horizontal difference and dx the vertical one. Segments 0x400000
            // wide or more are halved recursively so that 256 * dy stays within int, since
            // 0x3FFFFF * 256 is below 2^30.
            const int subPixel = 0x400000;
            int dy = x2 - x1;
            if (dy >= subPixel || dy <= -subPixel)
            {
                int midx = (x1 + x2) >> 1;
                int midy = (y1 + y2) >> 1;
                RenderLine(x1, y1, midx, midy);
                RenderLine(midx, midy, x2, y2);
            }
            else
            {
                int dx = y2 - y1;
                int c0x = y1 >> 8, c1x = y2 >> 8;
                int c0y = y1 & 0xff, c1y = y2 & 0xff;
                if (c0x == c1x)
                {
                    RenderScanline(c0x, x1, c0y, x2, c1y);
                    return;
                }

                int direction = 1;
                // Vertical segment: each row gets cover equal to its vertical extent and area x0i
                // times that cover. x0i is twice the in-cell x, matching the area rule in
                // RenderScanline.
                if (dy == 0)
                {
                    int x0 = x1 >> 8;
                    int x0i = (x1 - (x0 << 8)) << 1;
                    int yend = 256;

                    if (dx < 0)
                    {
                        yend = 0;
                        direction = -1;
                    }

                    int yrem = yend - c0y;
                    currentCell.SearchToolbox(yrem, x0i * yrem);

                    c0x += direction;
                    SetCell(x0, c0x);

                    int mod, rem;
                    // mod is +256 going down and -256 going up. Full rows use ShowBuilder, which
                    // assigns, because each cell taken by SetCell starts with zero cover and area.
                    mod = yend + yend - 256;
                    rem = x0i * mod;
                    while (c0x != c1x)
                    {
                        currentCell.ShowBuilder(mod, rem);
                        c0x += direction;
                        SetCell(x0, c0x);
                    }

                    yrem = yend + c1y - 256;
                    currentCell.SearchToolbox(yrem, x0i * yrem);
                    return;
                }

                // General case: dx0 / dx is the horizontal advance from the start to the row edge.
                // Later rows advance by midy, with the same remainder carry as RenderScanline.
                int dx0 = (256 - c0y) * dy;
                int yend0 = 256;
                if (dx < 0)
                {
                    dx0 = c0y * dy;
                    yend0 = 0;
                    direction = -1;
                    dx = -dx;
                }

                int w0y = dx0 / dx;
                int rem0 = dx0 % dx;
                if (rem0 < 0)
                {
                    w0y--;
                    rem0 += dx;
                }

                int x = x1 + w0y;
                RenderScanline(c0x, x1, c0y, x, yend0);

                c0x += direction;
                SetCell(x >> 8, c0x);
                if (c0x != c1x)
                {
                    dx0 = 256 * dy;
                    int midy = dx0 / dx;
                    int midrem = dx0 % dx;
                    if (midrem < 0)
                    {
                        midy--;
                        midrem += dx;
                    }

                    rem0 -= dx;
                    while (c0x != c1x)
                    {
                        w0y = midy;
                        rem0 += midrem;
                        if (rem0 >= 0)
                        {
                            rem0 -= dx;
                            w0y++;
                        }

                        int lx = x + w0y;
                        RenderScanline(c0x, x, 256 - yend0, lx, yend0);
                        x = lx;

                        c0x += direction;
                        SetCell(x >> 8, c0x);
                    }
                }
                RenderScanline(c0x, x, 256 - yend0, x2, c1y);
                return;
            }
        }

        internal void JoinMenu() {
            headCell.colorHandle = null;
            tailCell = headCell;
            // Takes a fresh current cell at 32767, 32767 so the next SetCell sees a move; the pool
            // itself is not rewound here.
            Array.Clear(rowCells, 0, rowCells.Length);
            currentCell = cellPool.ExitEditor(32767, 32767, 0, 0);
            lastX = 0;
            lastY = 0;
            firstNames = Int32.MaxValue;
            categoryID = Int32.MaxValue;
            colorHandle = Int32.MinValue;
            valuesList = Int32.MinValue;
            sorted = false;
        }

        internal void ProcessFunction(int x, int y) {
            if (sorted)
            {
                JoinMenu();
            }
            SetCell(x >> 8, y >> 8);
            lastX = x;
            lastY = y;
        }

        internal void FreeDeployment(int x, int y) {
            RenderLine(lastX, lastY, x, y);
            lastX = x;
            lastY = y;
            // A new line invalidates an earlier sort, so CloseResource rebuilds the buckets.
            sorted = false;
        }

        internal void CloseResource()
        {
            if (sorted)
            {
                return;
            }

            RecordCell();
            if (headCell.colorHandle == null)
            {
                return;
            }
            int autoInfluenceNumLevels = valuesList - categoryID + 1;
            if (rowCells.Length < autoInfluenceNumLevels)
            {
                rowCells = new WindowSet[autoInfluenceNumLevels];
            }
            Array.Clear(rowCells, 0, rowCells.Length);
            // Insertion sort per row through firstNames. A cell goes before the first entry whose
            // x is not smaller than its own, so entries for one column stay adjacent, with the
            // later ones first.
            for (WindowSet zelda = headCell.colorHandle; zelda != null; zelda = zelda.colorHandle)
            {
                if (rowCells[zelda.colorInitialized - categoryID] == null)
                {
                    zelda.firstNames = null;
                    rowCells[zelda.colorInitialized - categoryID] = zelda;
                }
                else
                {
                    WindowSet previous = null;
                    WindowSet index;
                    for (index = rowCells[zelda.colorInitialized - categoryID]; index != null && index.lineSet < zelda.lineSet; index = index.firstNames)
                    {
                        previous = index;
                    }
                    if (previous == null)
                    {
                        zelda.firstNames = index;
                        rowCells[zelda.colorInitialized - categoryID] = zelda;
                    }
                    else
                    {
                        previous.firstNames = zelda;
                        zelda.firstNames = index;
                    }
                }
            }

            sorted = true;
        }

        /// <summary>
        /// row must lie between categoryID and valuesList after CloseResource, and rows without
        /// cells give null. The uint and int operands widen to long before the cast.
        /// </summary>
        internal WindowSet DisableDomain(uint row) {
            return rowCells[(int)(row - categoryID)];
        }
    }
}
