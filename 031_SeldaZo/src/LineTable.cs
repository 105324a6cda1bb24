/*
 * Turns line segments, whose coordinates carry 8 fractional bits, into per-cell ConditionFactory
 * records for an outline, then buckets them by row. CleanBuilder starts at a point and
 * BuildResource draws from the last point to a new one. CleanContext splits each segment into rows
 * and UncheckGroup splits each row piece into cells; both pass amounts to the current cell and
 * move on through ClearDisk, which also widens the cell bounds. Cells with nonzero accumulators
 * are chained into a list, and FindPage builds per-row lists sorted by x for UncheckEditor to
 * read.
 */
using System;

namespace SeldaZo
{
    /// <summary>
    /// Stores the data for a scanline that is implemented through consecutive canvas. This
    /// class is implemented like a sparse array.
    /// </summary>
    class LineTable
    {
        /// <summary>
        /// The cell now receiving amounts; its logPosition and managerInitialized are its x and y
        /// cell indexes.
        /// </summary>
        private ConditionFactory logPosition;
        private AspectStack managerInitialized;
        /// <summary>
        /// The last point given to CleanBuilder or BuildResource, in units of 1/256 cell, from
        /// which the next segment starts.
        /// </summary>
        private int pathHeader;
        private int firstWindow;

        /// <summary>
        /// Cell bounds are minimum x here, maximum x in nextPath and maximum y in addressInstance.
        /// They start at Int32.MaxValue or Int32.MinValue so the first cell sets them.
        /// </summary>
        internal int lockMap;

        /// <summary>
        /// Minimal Y
        /// </summary>
        internal int generatorDisposed;

        internal int nextPath;

        internal int addressInstance;

        private bool filterMap;

        private ConditionFactory nextReason;

        private ConditionFactory nextHandler;

        /// <summary>
        /// Per-row buckets indexed by y minus the minimum y; each bucket chains cells through their
        /// lockMap links.
        /// </summary>
        private ConditionFactory[] keywordsList;

        internal LineTable(AspectStack logPosition)
        {
            nextHandler = new ConditionFactory(32767, 32767, 0, 0);

            managerInitialized = logPosition;
            keywordsList = new ConditionFactory[0];

            OrderContext();
        }

        internal bool TestAssembly
        {
            get
            {
                return filterMap;
            }
        }

        internal bool RegisterMemory
        {
            get
            {
                // Becomes true once ClearDisk has entered any cell, since only ClearDisk lowers
                // the minimum x below Int32.MaxValue.
                return !(lockMap == Int32.MaxValue);
            }
        }

        internal ConditionFactory ListCondition
        {
            get
            {
                return nextHandler.nextPath;
            }
        }

        private void ClearDisk(int logPosition, int managerInitialized)
        {
            // While the point stays in the current cell nothing changes, so amounts from
            // consecutive pieces in one cell add up on the same object.
            if (this.logPosition.logPosition != logPosition || this.logPosition.managerInitialized != managerInitialized)
            {
                UpdateWindow();//updating the cell

                this.logPosition = this.managerInitialized.SortAddin(logPosition, managerInitialized, 0, 0);

                if (logPosition < lockMap)
                {
                    lockMap = logPosition;
                }

                if (logPosition > nextPath)
                {
                    nextPath = logPosition;
                }

                if (managerInitialized < generatorDisposed)
                {
                    generatorDisposed = managerInitialized;
                }

                if (managerInitialized > addressInstance)
                {
                    addressInstance = managerInitialized;
                }
            }
        }

        private void UpdateWindow()
        {
            // Cells whose two accumulators are both zero stay out of the list; the starting cell
            // from OrderContext is such a cell.
            if (logPosition.firstWindow != 0 || logPosition.pathHeader != 0)
            {
                nextReason.nextPath = logPosition;
                nextReason = logPosition;
            }
        }

        /// <summary>
        /// Handles a piece inside row logPosition. managerInitialized and firstWindow are its x
        /// ends with 8 fractional bits, and pathHeader and lockMap are its y ends as fractions from
        /// 0 to 256 within the row.
        /// </summary>
        private void UncheckGroup(int logPosition, int managerInitialized, int pathHeader, int firstWindow, int lockMap)
        {
            int addressInstance = managerInitialized >> 8;
            int generatorDisposed = firstWindow >> 8;

            int ssa = managerInitialized & 255;
            int risk = firstWindow & 255;

            // With no change in height the piece adds nothing, so only the current cell moves to
            // the end column.
            if (pathHeader == lockMap)
            {
                ClearDisk(generatorDisposed, logPosition);
                return;
            }

            if (addressInstance == generatorDisposed)
            {//Simple case
                int d = lockMap - pathHeader;
                this.logPosition.PrintDisk(d, (ssa + risk) * d);
                return;
            }

            // The height up to the first column boundary is the total height times the part of the
            // first cell still to cross, divided by the width.
            int inneru = (256 - ssa) * (lockMap - pathHeader);

            int samplesListual = 256;
            int hratio_delta;


            int hratio_step = 1;
            hratio_delta = firstWindow - managerInitialized;
            if (hratio_delta < 0)
            {
                inneru = ssa * (lockMap - pathHeader);

                samplesListual = 0;
                hratio_step = -1;
                hratio_delta = -hratio_delta;
            }

            int d2 = inneru / hratio_delta;

            int fd_m1 = inneru % hratio_delta;
            // Flooring step: a negative remainder, as when the piece goes upward, makes the
            // quotient round toward negative infinity.
            if (fd_m1 < 0)
            {
                d2--;
                fd_m1 += hratio_delta;
            }

            // Example: x from 128 to 640 over a whole row (0 to 256) gives width 512. The first
            // cell gets 128*256/512 = 64, the middle cell 256*256/512 = 128, and the last cell the
            // remaining 64.
            this.logPosition.PrintDisk(d2, (ssa + samplesListual) * d2);

            addressInstance += hratio_step;
            ClearDisk(addressInstance, logPosition);

            int fd2;
            int ucount;

            pathHeader += d2;
            if (addressInstance != generatorDisposed)
            {
                // pathHeader already includes d2, so adding it back restores the full height; each
                // whole cell then gets 256 times that height over the width.
                inneru = 256 * (lockMap - pathHeader + d2);
                ucount = inneru / hratio_delta;

                int d_m1 = inneru % hratio_delta;

                if (d_m1 < 0)
                {
                    ucount--;
                    d_m1 += hratio_delta;
                }

                fd2 = fd_m1 - hratio_delta;

                while (addressInstance != generatorDisposed)
                {
                    d2 = ucount;

                    // The remainder builds up in fd2, and each time it passes zero one more unit
                    // goes to a step, so the steps add up to the exact height.
                    fd2 += d_m1;
                    if (fd2 >= 0)
                    {
                        fd2 -= hratio_delta;
                        d2++;
                    }

                    this.logPosition.PrintDisk(d2, 256 * d2);

                    pathHeader += d2;

                    addressInstance += hratio_step;
                    ClearDisk(addressInstance, logPosition);

                }//while
            }

            d2 = lockMap - pathHeader;
            this.logPosition.PrintDisk(d2, (risk + 256 - samplesListual) * d2);

        }

        private void CleanContext(int logPosition, int managerInitialized, int pathHeader, int firstWindow)
        {
            // Segments 4*1024*1024 or more wide are halved until narrower, which keeps 256 times
            // the width, computed below, under 2^30 and within int.
            int MaxDivisor = 4 * 1024 * 1024;
            int dx = pathHeader - logPosition;

            // The two halves are drawn in place of the full segment.
            if (dx >= MaxDivisor || dx <= -MaxDivisor)
            {
                int managerInitialized_x = (logPosition + pathHeader) >> 1;
                int managerInitialized_y = (managerInitialized + firstWindow) >> 1;

                CleanContext(logPosition, managerInitialized, managerInitialized_x, managerInitialized_y);
                CleanContext(managerInitialized_x, managerInitialized_y, pathHeader, firstWindow);
                return;
            }

            int dy = firstWindow - managerInitialized;
            int addressInstance = managerInitialized >> 8;
            int generatorDisposed = firstWindow >> 8;

            int ssa = managerInitialized & 255;
            int risk = firstWindow & 255;

            if (addressInstance == generatorDisposed)
            {
                UncheckGroup(addressInstance, logPosition, ssa, pathHeader, risk);
                return;
            }

            int inneru, d_dx, d_dx_m1;
            int fd_m1, fd_m2;
            int offset_to_westorn;
            int westhratio, next_x;
            int q = 1;

            if (dx == 0)
            {//Special (but very likly) case - vertical lines
                // Vertical case, where e_y is twice the x fraction in column addressInstance_edge.
                // Example: x = 0x180 from y = 0x040 to 0x2C0 gives heights 192, 256 and 192 in
                // rows 0, 1 and 2.
                int addressInstance_edge = logPosition >> 8;
                int e_y = (logPosition - (addressInstance_edge << 8)) << 1;

                offset_to_westorn = 256;
                if (dy < 0)
                {
                    offset_to_westorn = 0;
                    q = -1;
                }

                d_dx = offset_to_westorn - ssa;

                this.logPosition.PrintDisk(d_dx, e_y * d_dx);
                addressInstance += q;

                ClearDisk(addressInstance_edge, addressInstance);

                // Every full row gets 256 going down and -256 going up, so area is computed once
                // for the loop.
                d_dx = offset_to_westorn + offset_to_westorn - 256;

                int area = e_y * d_dx;

                while (addressInstance != generatorDisposed)
                {
                    this.logPosition.SelectControl(d_dx, area);

                    addressInstance += q;
                    ClearDisk(addressInstance_edge, addressInstance);
                }

                d_dx = risk - 256 + offset_to_westorn;
                this.logPosition.PrintDisk(d_dx, e_y * d_dx);

                return;
            }//Special (but very likly) case - vertical lines


            // The x advance up to the first row boundary is the width times the height left in
            // that row, divided by the total height.
            inneru = (256 - ssa) * dx;
            offset_to_westorn = 256;
            if (dy < 0)
            {
                inneru = ssa * dx;
                offset_to_westorn = 0;
                q = -1;
                dy = -dy;
            }

            d_dx = inneru / dy;

            fd_m1 = inneru % dy;
            if (fd_m1 < 0)
            {
                d_dx--;
                fd_m1 += dy;
            }

            westhratio = logPosition + d_dx;

            // The first row's part runs from the start to westhratio, ending at fraction 256 when
            // y increases and at 0 when y decreases.
            UncheckGroup(addressInstance, logPosition, ssa, westhratio, offset_to_westorn);
            addressInstance += q;
            ClearDisk(westhratio >> 8, addressInstance);

            if (addressInstance != generatorDisposed)
            {
                inneru = 256 * dx;

                d_dx_m1 = inneru / dy;

                fd_m2 = inneru % dy;

                if (fd_m2 < 0)
                {
                    d_dx_m1--;
                    fd_m2 += dy;
                }

                // Starting one full height below the remainder makes a carry happen once the
                // built-up remainder reaches dy, which spreads the fractional x advance over the
                // rows.
                fd_m1 -= dy;

                while (addressInstance != generatorDisposed)
                {
                    d_dx = d_dx_m1;

                    fd_m1 += fd_m2;
                    if (fd_m1 >= 0)
                    {
                        fd_m1 -= dy;
                        d_dx++;
                    }

                    next_x = westhratio + d_dx;

                    UncheckGroup(addressInstance, westhratio, 256 - offset_to_westorn, next_x,
                                 offset_to_westorn);

                    westhratio = next_x;

                    addressInstance += q;
                    ClearDisk(westhratio >> 8, addressInstance);

                }//while (y1 win)

            }

            UncheckGroup(addressInstance, westhratio, 256 - offset_to_westorn, pathHeader, risk);

        }//method CleanContext

        internal void OrderContext()
        {
            // Reset the list
            nextHandler.nextPath = null;
            nextReason = nextHandler;

            // The buckets are cleared but the array is kept, so FindPage can treat a null entry as
            // an empty row.
            System.Array.Clear(keywordsList, 0, keywordsList.Length);

            // The new cell's accumulators start at zero, so UpdateWindow leaves it out of the list
            // unless amounts reach it.
            logPosition = managerInitialized.SortAddin(32767, 32767, 0, 0);

            pathHeader = 0;
            firstWindow = 0;

            lockMap = Int32.MaxValue;
            generatorDisposed = Int32.MaxValue;
            nextPath = Int32.MinValue;
            addressInstance = Int32.MinValue;
            filterMap = false;
        }

        internal void CleanBuilder(int logPosition, int managerInitialized)
        {
            // A move after FindPage starts a new outline and discards the bucketed cells.
            if (filterMap)
            {
                OrderContext();
            }

            ClearDisk(logPosition >> 8, managerInitialized >> 8);

            pathHeader = logPosition;
            firstWindow = managerInitialized;
        }

        internal void BuildResource(int logPosition, int managerInitialized)
        {
            CleanContext(pathHeader, firstWindow, logPosition, managerInitialized);

            pathHeader = logPosition;
            firstWindow = managerInitialized;

            filterMap = false;
        }

        internal void FindPage()
        {
            if (filterMap) return;

            // The current cell is committed first; otherwise the last cell touched would be
            // missing from the list.
            UpdateWindow();


            if (nextHandler.nextPath == null)
            {
                return;
            }

            // Skips sorting when the row span from minimum Y to maximum Y does not fit in an int.
            if ((long)addressInstance - generatorDisposed + 1 > Int32.MaxValue)
            {
                return;
            }

            // The buckets cover every row from minimum to maximum y. The array only grows and
            // keeps its largest size.
            int array_size = addressInstance - generatorDisposed + 1;

            if (keywordsList.Length < array_size)
            {
                keywordsList = new ConditionFactory[array_size];
            }

            ConditionFactory current_cell = nextHandler.nextPath;

            while (current_cell != null)
            {
                // An empty bucket takes the cell directly, relying on the pool having reset the
                // cell's lockMap to null.
                if (keywordsList[current_cell.managerInitialized - generatorDisposed] == null)
                {
                    keywordsList[current_cell.managerInitialized - generatorDisposed] = current_cell;
                }
                else
                {
                    ConditionFactory previous_cell = null;
                    ConditionFactory cell = keywordsList[current_cell.managerInitialized - generatorDisposed];

                    // Stops at the first cell whose x is not smaller, which keeps the row in
                    // ascending x and places a new cell before existing cells with the same x.
                    while (cell != null && cell.logPosition < current_cell.logPosition)
                    {
                        previous_cell = cell;
                        cell = cell.lockMap;
                    }

                    if (previous_cell == null)
                    {
                        current_cell.lockMap = cell;
                        keywordsList[current_cell.managerInitialized - generatorDisposed] = current_cell;
                    }
                    else
                    {
                        previous_cell.lockMap = current_cell;
                        current_cell.lockMap = cell;
                    }
                }

                current_cell = current_cell.nextPath;
            }//while (current_cell != null)

            filterMap = true;
        }

        internal ConditionFactory UncheckEditor(uint logPosition)
        {
            // Call after FindPage with y between the minimum and maximum. Because uint minus int
            // is computed as long, a y below the minimum gives a negative index and throws. A row
            // with no cells returns null.
            return keywordsList[logPosition - generatorDisposed];
        }

    }
}//namespace
