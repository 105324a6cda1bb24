/*
 * Gathers a path's edges into subpixel cells, then sorts those cells into buckets by row.
 * Coordinates are fixed point with 8 fractional bits, so column >> 8 and row >> 8 pick a cell and
 * the low 8 bits give the position inside it. AttachAssistant starts at a point and AttachFunction
 * draws a line from the last point. RenderLine splits each line into pieces per row, and
 * RenderSpan splits those into pieces per cell. PrintMemory builds the row buckets that
 * ShowBuilder reads, and every cell comes from the shared PackageLoader pool.
 */
using System;

namespace SeldaZo
{
    internal class ContextCollection
    {
        /// <summary>
        /// This is the cell now receiving values; it joins the stored list only when StoreCell runs
        /// as the position leaves it.
        /// </summary>
        private TextFileInfo currentCell;
        private PackageLoader cellPool;
        /// <summary>
        /// Holds the last fixed-point point given to AttachAssistant or AttachFunction, which is
        /// where the next line starts.
        /// </summary>
        private int lastColumn;
        private int lastRow;

        /// <summary>
        /// Bounds of every cell MoveToCell has entered: least column, least row, greatest column,
        /// greatest row. MaxValue and MinValue mean empty. The starting cell at 32767, 32767 is not
        /// counted, because it is set without MoveToCell.
        /// </summary>
        internal int syncObjectHeader = int.MaxValue;
        internal int parentLock = int.MaxValue;
        internal int queryCache = int.MinValue;
        internal int currentReason = int.MinValue;
        /// <summary>
        /// Set once PrintMemory has bucketed the cells; a new line clears it.
        /// </summary>
        bool sorted;

        TextFileInfo lastCell;
        /// <summary>
        /// Sentinel whose queryCache link heads the stored cells in the order they were stored;
        /// lastCell is the tail.
        /// </summary>
        TextFileInfo head = new TextFileInfo(32767, 32767, 0, 0);
        /// <summary>
        /// Row buckets indexed by row minus the least row; each is a list linked through
        /// syncObjectHeader in rising column order.
        /// </summary>
        TextFileInfo[] rows;

        internal ContextCollection(PackageLoader pool)
        {
            this.cellPool = pool;
            this.rows = new TextFileInfo[0];
            this.FormatTextFile();
        }

        internal bool PrintToolbar { get { return this.sorted; } }

        /// <summary>
        /// True once MoveToCell has entered at least one cell since the last reset.
        /// </summary>
        internal bool LoadMemory { get { return !(this.syncObjectHeader == int.MaxValue);} }

        /// <summary>
        /// Gives the first stored cell; the list keeps store order after sorting, because buckets
        /// link through a different field.
        /// </summary>
        internal TextFileInfo AddRegistry { get { return this.head.queryCache; } }

        private void MoveToCell(int column, int row)
        {
            // Staying in one cell keeps adding to it. A move flushes the cell and takes a fresh
            // zeroed one, so coming back later to a cell already left makes a second cell at the
            // same position.
            if (this.currentCell.dataPosition != column || this.currentCell.activeNode != row)
            {
                this.StoreCell();
                this.currentCell = this.cellPool.UncheckActivity(column, row, 0, 0);
                if (column < this.syncObjectHeader) { this.syncObjectHeader = column; }
                if (column > this.queryCache) { this.queryCache = column; }
                if (row < this.parentLock) { this.parentLock = row; }
                if (row > this.currentReason) { this.currentReason = row; }
            }
        }

        private void StoreCell()
        {
            // A cell whose two values are both zero is never linked, so it never reaches the
            // buckets.
            if (this.currentCell.firstUserData != 0 || this.currentCell.previousVersion != 0)
            {
                this.lastCell.queryCache = this.currentCell;
                this.lastCell = this.currentCell;
            }
        }

        private void RenderSpan(int row, int fromColumn, int fromFraction, int toColumn, int toFraction)
        {
            // The names are swapped here: x0 and x1 are cell columns and y0 and y1 are the
            // fractions inside them. fromFraction and toFraction are positions inside the cell
            // row, from 0 to 256.
            int x0 = fromColumn >> 8;
            int x1 = toColumn >> 8;
            int y0 = fromColumn & 255;
            int y1 = toColumn & 255;

            // With no change inside the row there is nothing to add, so only the position moves to
            // the end cell.
            if (fromFraction == toFraction)
            {
                this.MoveToCell(x1, row);
                return;
            }

            {
                if (x0 == x1)
                {
                    int count = toFraction - fromFraction;
                    // Both ends lie in one cell, so this passes the fraction change, and that
                    // change times the sum of the two in-cell column positions.
                    this.currentCell.ListMenu(count, (y0 + y1) * count);
                    return;
                }

                // The fraction change is shared out in proportion to the column covered in each
                // cell. Example: from 0x105 to 0x305 with fractions 0 to 128, the divisor is 512
                // and count1 = 251 * 128 = 32128. The first cell gets 62 with remainder 384, the
                // middle cell gets 32768 / 512 = 64, and the last cell gets 128 - 126 = 2.
                int count1 = ((1 << 8) - y0) * (toFraction - fromFraction);
                int dod = (1 << 8);
                int divisor = toColumn - fromColumn;
                int step = 1;

                // When moving left, the first cell is left through its left edge, so y0 replaces
                // 256 - y0 and dod becomes 0.
                if (divisor < 0)
                {
                    count1 = y0 * (toFraction - fromFraction);
                    dod = 0;
                    step = -1;
                    divisor = -divisor;
                }

                int count2 = count1 / divisor;

                int remainder = count1 % divisor;
                // Turns C#'s truncating division into floor division, so the remainder stays in 0
                // to divisor - 1.
                if (remainder < 0)
                {
                    count2--;
                    remainder += divisor;
                }

                this.currentCell.ListMenu(count2, (y0 + dod) * count2);

                x0 += step;
                MoveToCell(x0, row);
                fromFraction += count2;

                if (x0 != x1)
                {
                    // fromFraction already includes count2, so adding it back restores the full
                    // change; each full cell's share is 256 times that change, divided by the
                    // divisor.
                    count1 = (1 << 8) * (toFraction - fromFraction + count2);
                    int count3 = count1 / divisor;
                    int remain = count1 % divisor;
                    if (remain < 0)
                    {
                        count3--;
                        remain += divisor;
                    }

                    // Biasing the remainder by one divisor makes the >= 0 test fire exactly when
                    // the carried remainders add up to a whole unit, which then adds 1 to that
                    // cell.
                    remainder -= divisor;
                    while (x0 != x1)
                    {
                        count2 = count3;
                        remainder += remain;
                        if (remainder >= 0)
                        {
                            remainder -= divisor;
                            count2++;
                        }

                        this.currentCell.ListMenu(count2, ((1 << 8) * count2));
                        fromFraction += count2;
                        x0 += step;
                        MoveToCell(x0, row);
                    }
                }

                // The last cell takes whatever is left, so the pieces always sum to the full
                // change with no rounding loss.
                count2 = toFraction - fromFraction;
                this.currentCell.ListMenu(count2, (y1 + (1 << 8) - dod) * count2);
            }
        }

        private void RenderLine(int fromColumn, int fromRow, int toColumn, int toRow)
        {
            // Deltas of 2^22 or more are split in half to keep the products below int overflow.
            // Both halves are rendered, and the full line is not rendered again.
            int bigDistance = (1 << 8) * (1 << 8) * (1 << 6);
            // Here dy is the change in column and dx, below, is the change in row; x0 and x1 are
            // cell rows, and y0 and y1 are row fractions.
            int dy = toColumn - fromColumn;
            if (dy >= bigDistance || dy <= -bigDistance)
            {
                int midY = (fromColumn + toColumn) >> 1;
                int midX = (fromRow + toRow) >> 1;
                this.RenderLine(fromColumn, fromRow, midY, midX);
                this.RenderLine(midY, midX, toColumn, toRow);
                return;
            }

            int dx = toRow - fromRow;

            int x0 = fromRow >> 8;
            int x1 = toRow >> 8;
            int y0 = fromRow & 255;
            int y1 = toRow & 255;

            // Both ends lie in one cell row, so a single RenderSpan does all the work.
            if (x0 == x1)
            {
                RenderSpan(x0, fromColumn, y0, toColumn, y1);
                return;
            }

            int step = 1;

            // With no change in column, the line stays in one cell column, and freeSpaceDiv256 is
            // twice its in-cell position. With rows increasing, the first piece runs from y0 to
            // 256 and each full cell adds +256. With rows decreasing, it runs from y0 to 0 and
            // each full cell adds -256, since dod2 = 2 * dod - 256.
            if (dy == 0)
            {
                int Y = fromColumn >> 8;
                int freeSpaceDiv256 = (fromColumn - (Y << 8)) << 1;
                int dod = (1 << 8);

                if (dx < 0)
                {
                    dod = 0;
                    step = -1;
                }

                int countX = dod - y0;
                this.currentCell.ListMenu(countX, freeSpaceDiv256 * countX);

                x0 = x0 + step;
                MoveToCell(Y, x0);

                int dod2 = dod + dod - (1 << 8);
                int width2d = freeSpaceDiv256 * (dod2);

                while (x0 != x1)
                {
                    this.currentCell.UncheckBookmark(dod2, width2d);
                    x0 = x0 + step;
                    MoveToCell(Y, x0);
                }

                // The last piece is y1 when rows increase and y1 - 256 when they decrease.
                countX = y1 - (1 << 8) + dod;
                this.currentCell.ListMenu(countX, freeSpaceDiv256 * countX);
                return;
            }

            // This is the column change until the line reaches the first row edge, floor-divided
            // by the absolute row change; firstX is the column where the line crosses that edge.
            int countXBy2 = ((1 << 8) - y0) * dy;
            int dod1 = (1 << 8);
            int div = dx;

            if (dx < 0)
            {
                countXBy2 = y0 * dy;
                dod1 = 0;
                step = -1;
                div = -dx;
            }

            int count = countXBy2 / div;
            int remainder = countXBy2 - count * div;
            if (remainder < 0)
            {
                count--;
                remainder += div;
            }

            int width = count;

            int firstX = fromColumn + width;
            // Draws the first row from the start point to the crossing, leaving at fraction 256
            // when rows increase and at 0 when they decrease.
            RenderSpan(x0, fromColumn, y0, firstX, dod1);
            x0 += step;
            this.MoveToCell(firstX >> 8, x0);
            if (x0 != x1)
            {
                // Each full row moves the column on by 256 * dy / div, with the remainder carried
                // as in RenderSpan, so the crossings add up exactly.
                countXBy2 = (1 << 8) * dy;
                int count3 = countXBy2 / div;
                int freeSpaceDiv256 = countXBy2 - count3 * div;
                int remain = freeSpaceDiv256;

                if (remain < 0)
                {
                    count3--;
                    remain += div;
                }

                remainder -= div;
                while (x0 != x1)
                {
                    width = count3;
                    remainder += remain;
                    if (remainder >= 0)
                    {
                        remainder -= div;
                        width++;
                    }

                    int secondX = firstX + width;
                    // Each full row is entered at the edge opposite the one it leaves by: 0 then
                    // 256 when rows increase, 256 then 0 when they decrease.
                    RenderSpan(x0, firstX, ((1 << 8) - dod1), secondX, dod1);
                    firstX = secondX;
                    x0 += step;
                    MoveToCell(firstX >> 8, x0);
                }
            }

            // The last row runs from the final crossing to the end point.
            RenderSpan(x0, firstX, ((1 << 8) - dod1), toColumn, y1);
        }

        internal void FormatTextFile()
        {
            // Resets for a new path: unlinks the stored list, clears the buckets while keeping the
            // array, takes a fresh cell at 32767, 32767 and empties the bounds. The pool's cursor
            // is not rewound here.
            this.head.queryCache = null;
            this.lastCell = this.head;
            Array.Clear(this.rows, 0, this.rows.Length);
            this.currentCell = this.cellPool.UncheckActivity(32767, 32767, 0, 0);
            this.lastColumn = 0;
            this.lastRow = 0;
            
            this.syncObjectHeader = int.MaxValue;
            this.parentLock = int.MaxValue;
            this.queryCache = int.MinValue;
            this.currentReason = int.MinValue;

            sorted = false;
        }

        internal void AttachAssistant(int column, int row)
        {
            // Starting after a sort drops the earlier cells; starting before a sort keeps them, so
            // one path can hold several subpaths.
            if (this.sorted) { this.FormatTextFile(); }

            // Only moves the current cell; no line is drawn from the previous point.
            this.MoveToCell(column >> 8, row >> 8);

            this.lastColumn = column;
            this.lastRow = row;
        }

        internal void AttachFunction(int column, int row)
        {
            // Without a prior AttachAssistant, the line starts at 0, 0, the point FormatTextFile
            // sets.
            this.RenderLine(this.lastColumn, this.lastRow, column, row);
            this.lastColumn = column;
            this.lastRow = row;
            this.sorted = false;
        }

        internal void PrintMemory()
        {
            // If already sorted, nothing has been drawn since, so the buckets still stand.
            if (this.sorted) { return; }

            // Flushes the cell still being filled, which no MoveToCell has stored yet.
            this.StoreCell();

            // When no cells were stored, this returns with sorted still false.
            if (this.head.queryCache == null) { return; }

            if (this.currentReason > 0 && this.parentLock < 0) { return; }

            int y2YByRow = this.currentReason - this.parentLock + 1;
            // The bucket array is replaced only when it is too short; otherwise it is reused at
            // its larger size.
            if (this.rows.Length < y2YByRow) { this.rows = new TextFileInfo[y2YByRow]; }

            TextFileInfo ptr, prev;

            TextFileInfo tile = this.head.queryCache;
            while (tile != null)
            {
                if (this.rows[tile.activeNode - this.parentLock] == null)
                {
                    this.rows[tile.activeNode - this.parentLock] = tile;
                }
                else
                {
                    prev = null;
                    ptr = this.rows[tile.activeNode - this.parentLock];
                    // Insertion sort by column: the walk stops at the first cell whose column is
                    // not less, so a tile goes in front of cells with an equal column. Example:
                    // inserting 5 into 3 → 7 gives 3 → 5 → 7.
                    while (ptr != null && ptr.dataPosition < tile.dataPosition) { prev = ptr; ptr = ptr.syncObjectHeader; }
                    if (prev == null)
                    {
                        tile.syncObjectHeader = ptr;
                        this.rows[tile.activeNode - this.parentLock] = tile;
                    }
                    else
                    {
                        prev.syncObjectHeader = tile;
                        tile.syncObjectHeader = ptr;
                    }
                }

                tile = tile.queryCache;
            }

            this.sorted = true;
        }

        internal TextFileInfo ShowBuilder(uint row)
        {
            // row must lie within the sorted bounds; a row with no cells gives null. By C#
            // promotion, uint minus int is worked out as long before the cast.
            return this.rows[(int)(row - this.parentLock)];
        }
    }
}
