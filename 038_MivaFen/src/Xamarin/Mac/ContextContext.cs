/*
 * Computes a placement map for a grid of activeOptions rows by parentFilter columns, giving every
 * cell the number of an 8-bit group and the bit of that group that lands there. FindPane clears
 * the grid and walks it in alternating diagonal sweeps. At each free anchor it calls CheckNode to
 * drop an eight-cell block, and at four fixed sweep positions it places one of the corner layouts
 * instead. Every write goes through IncreaseDevice, which wraps negative coordinates to the
 * opposite edge and stores 10 * group + bit. FindPane must set the size fields before any
 * placement helper runs, because the wrap arithmetic reads them.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class ContextContext
	{
        /// <summary>
        /// Row count of the current grid, set by FindPane and used by IncreaseDevice to wrap
        /// negative row indices.
        /// </summary>
        private Int32 activeOptions;

        /// <summary>
        /// Column count of the current grid; it is also the row stride of the flat messageCount
        /// array.
        /// </summary>
        private Int32 parentFilter;

        /// <summary>
        /// Row-major grid map. 0 means unfilled, and placed cells hold 10 * group + bit, which is
        /// always at least 11. The value 1 marks the two cells filled at the end of FindPane.
        /// </summary>
        private Int32[] messageCount;

        internal ContextContext()
        {
        }

        /// <summary>
        /// Writes one cell, wrapping coordinates that fall off the top or left edge. A negative row
        /// moves to the bottom and shifts the column by 4 - ((rows + 4) % 8); with 10 rows, row -1
        /// becomes 9 and the column moves by 4 - 6 = -2. The row check runs first so that a column
        /// pushed negative by that shift is still wrapped by the column check. A later write to a
        /// cell replaces an earlier one.
        /// </summary>
        private void IncreaseDevice(Int32 activeOptions, Int32 parentFilter, Int32 messageCount, Int32 cancelID)
        {
            if (activeOptions < 0)
            {
                activeOptions += this.activeOptions;
                parentFilter += 4 - ((this.activeOptions + 4) % 8);
            }
            if (parentFilter < 0)
            {
                parentFilter += this.parentFilter;
                activeOptions += 4 - ((this.parentFilter + 4) % 8);
            }

            this.messageCount[activeOptions * this.parentFilter + parentFilter] = 10 * messageCount + cancelID;
        }

        /// <summary>
        /// Places the eight bits of group messageCount in a block anchored at (row, col). Bits 1
        /// and 2 go two rows up, bits 3 to 5 one row up, and bits 6 to 8 on the anchor row, with
        /// bit 8 on the anchor cell itself.
        /// </summary>
        private void CheckNode(Int32 activeOptions, Int32 parentFilter, Int32 messageCount)
        {
            this.IncreaseDevice(activeOptions - 2, parentFilter - 2, messageCount, 1);
            this.IncreaseDevice(activeOptions - 2, parentFilter - 1, messageCount, 2);
            this.IncreaseDevice(activeOptions - 1, parentFilter - 2, messageCount, 3);
            this.IncreaseDevice(activeOptions - 1, parentFilter - 1, messageCount, 4);
            this.IncreaseDevice(activeOptions - 1, parentFilter, messageCount, 5);
            this.IncreaseDevice(activeOptions, parentFilter - 2, messageCount, 6);
            this.IncreaseDevice(activeOptions, parentFilter - 1, messageCount, 7);
            this.IncreaseDevice(activeOptions, parentFilter, messageCount, 8);
        }

        /// <summary>
        /// First corner layout, triggered when the sweep reaches row == rows at column 0. Bits 1 to
        /// 3 go on the first three columns of the last row. Bits 4 to 8 go in the top-right corner:
        /// two on row 0, the rest down the last column to row 3.
        /// </summary>
        private void OrderMenuItem(Int32 activeOptions)
        {
            this.IncreaseDevice(this.activeOptions - 1, 0, activeOptions, 1);
            this.IncreaseDevice(this.activeOptions - 1, 1, activeOptions, 2);
            this.IncreaseDevice(this.activeOptions - 1, 2, activeOptions, 3);
            this.IncreaseDevice(0, this.parentFilter - 2, activeOptions, 4);
            this.IncreaseDevice(0, this.parentFilter - 1, activeOptions, 5);
            this.IncreaseDevice(1, this.parentFilter - 1, activeOptions, 6);
            this.IncreaseDevice(2, this.parentFilter - 1, activeOptions, 7);
            this.IncreaseDevice(3, this.parentFilter - 1, activeOptions, 8);
        }

        /// <summary>
        /// Second corner layout, used when the column count is not a multiple of 4. Bits 1 to 3 go
        /// down column 0 in the last three rows, bits 4 to 7 across the last four columns of row 0,
        /// and bit 8 on row 1 of the last column.
        /// </summary>
        private void BuildAspect(Int32 activeOptions)
        {
            this.IncreaseDevice(this.activeOptions - 3, 0, activeOptions, 1);
            this.IncreaseDevice(this.activeOptions - 2, 0, activeOptions, 2);
            this.IncreaseDevice(this.activeOptions - 1, 0, activeOptions, 3);
            this.IncreaseDevice(0, this.parentFilter - 4, activeOptions, 4);
            this.IncreaseDevice(0, this.parentFilter - 3, activeOptions, 5);
            this.IncreaseDevice(0, this.parentFilter - 2, activeOptions, 6);
            this.IncreaseDevice(0, this.parentFilter - 1, activeOptions, 7);
            this.IncreaseDevice(1, this.parentFilter - 1, activeOptions, 8);
        }

        /// <summary>
        /// Third corner layout, used when the column count is 4 mod 8. Bits 1 to 3 go down column 0
        /// in the last three rows, bits 4 and 5 at the end of row 0, and bits 6 to 8 down the last
        /// column on rows 1 to 3.
        /// </summary>
        private void CheckVector(Int32 activeOptions)
        {
            this.IncreaseDevice(this.activeOptions - 3, 0, activeOptions, 1);
            this.IncreaseDevice(this.activeOptions - 2, 0, activeOptions, 2);
            this.IncreaseDevice(this.activeOptions - 1, 0, activeOptions, 3);
            this.IncreaseDevice(0, this.parentFilter - 2, activeOptions, 4);
            this.IncreaseDevice(0, this.parentFilter - 1, activeOptions, 5);
            this.IncreaseDevice(1, this.parentFilter - 1, activeOptions, 6);
            this.IncreaseDevice(2, this.parentFilter - 1, activeOptions, 7);
            this.IncreaseDevice(3, this.parentFilter - 1, activeOptions, 8);
        }

        /// <summary>
        /// Fourth corner layout, used when the column count is a multiple of 8; it fires later in
        /// the walk, at row rows + 4, column 2. It takes both ends of the last row and a 2-by-3
        /// block at the top-right.
        /// </summary>
        private void NavigateGroup(Int32 activeOptions)
        {
            this.IncreaseDevice(this.activeOptions - 1, 0, activeOptions, 1);
            this.IncreaseDevice(this.activeOptions - 1, this.parentFilter - 1, activeOptions, 2);
            this.IncreaseDevice(0, this.parentFilter - 3, activeOptions, 3);
            this.IncreaseDevice(0, this.parentFilter - 2, activeOptions, 4);
            this.IncreaseDevice(0, this.parentFilter - 1, activeOptions, 5);
            this.IncreaseDevice(1, this.parentFilter - 3, activeOptions, 6);
            this.IncreaseDevice(1, this.parentFilter - 2, activeOptions, 7);
            this.IncreaseDevice(1, this.parentFilter - 1, activeOptions, 8);
        }

        /// <summary>
        /// Allocates a fresh grid for the given size and returns it. The array becomes this
        /// instance's buffer, but a later call allocates a new one and leaves the earlier result
        /// untouched.
        /// </summary>
        internal Int32[] FindPane(Int32 activeOptions, Int32 parentFilter)
        {
            this.activeOptions = activeOptions;
            this.parentFilter = parentFilter;
            this.messageCount = new Int32[activeOptions * parentFilter];

            Int32 x = 0, y;
            for (; x < activeOptions; x++)
            {
                for (y = 0; y < parentFilter; y++)
                {
                    this.messageCount[x * parentFilter + y] = 0;
                }
            }

            // Group numbers start at 1 and rise by one for each placed block or corner, so the
            // highest stored group shows how many groups fit.
            Int32 priority = 1;
            x = 4;
            y = 0;

            // Each pass checks the corner triggers, sweeps up-right (row - 2, column + 2), steps
            // to the next diagonal, sweeps down-left, then steps again. Anchors off the grid are
            // skipped but still advance the walk.
            do
            {
                if (x == activeOptions && y == 0)
                {
                    this.OrderMenuItem(priority++);
                }

                // A column count that is 4 mod 8 is a multiple of 4, so this trigger and the next
                // one never fire together.
                if (x == activeOptions - 2 && y == 0 && parentFilter % 4 != 0)
                {
                    this.BuildAspect(priority++);
                }

                if (x == activeOptions - 2 && y == 0 && parentFilter % 8 == 4)
                {
                    this.CheckVector(priority++);
                }

                if (x == activeOptions + 4 && y == 2 && parentFilter % 8 == 0)
                {
                    this.NavigateGroup(priority++);
                }

                do
                {
                    // A block is placed only at an in-grid anchor that is still 0, so an anchor
                    // already taken by a corner layout or a wrapped block is not reused.
                    if (x < activeOptions && y >= 0 && this.messageCount[x * parentFilter + y] == 0)
                    {
                        this.CheckNode(x, y, priority++);
                    }
                    x -= 2;
                    y += 2;
                } while (x >= 0 && y < parentFilter);

                x += 1;
                y += 3;

                do
                {
                    if (x >= 0 && y < parentFilter && this.messageCount[x * parentFilter + y] == 0)
                    {
                        this.CheckNode(x, y, priority++);
                    }

                    x += 2;
                    y -= 2;
                } while (x < activeOptions && y >= 0);

                x += 3;
                y += 1;
            } while (x < activeOptions || y < parentFilter);

            // If the walk leaves the bottom-right cell empty, that cell and the cell at row rows -
            // 2, column cols - 2 (index (rows - 1) * cols - 2) are both set to 1.
            if (this.messageCount[activeOptions * parentFilter - 1] == 0)
            {
                this.messageCount[activeOptions * parentFilter - 1] = 1;
                this.messageCount[activeOptions * parentFilter - parentFilter - 2] = 1;
            }

            return this.messageCount;
        }
    }
}
