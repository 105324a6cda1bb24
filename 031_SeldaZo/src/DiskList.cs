using System;

namespace SeldaZo
{
    /// <summary>
    /// Collects coverage cells from lines given in fixed-point coordinates with 8 fractional bits,
    /// that is 256 subpixels per pixel. Cells are linked in creation order and, after ShowGroup,
    /// into per-row lists ordered by X.
    /// </summary>
    internal class DiskList
    {
        #region Members
        private MenuList currentCell;
        private AddinDictionary factory;
        private int lastX;
        private int lastY;

        /// <summary>
        /// The minimum X-coordinate of the pixels currently in the edge list.
        /// </summary>
        internal int activeSession;

        /// <summary>
        /// The minimum Y-coordinate of the pixels currently in the edge list.
        /// </summary>
        internal int variableID;

        /// <summary>
        /// The maximum X-coordinate of the pixels currently in the edge list.
        /// </summary>
        internal int addressToken;

        /// <summary>
        /// The maximum Y-coordinate of the pixels currently in the edge list.
        /// </summary>
        internal int fontPosition;

        /// <summary>
        /// Whether the edges in the edge list are currently sorted.
        /// </summary>
        private bool sorted;

        /// <summary>
        /// The tail of the linked list of cells.
        /// </summary>
        private MenuList tail;

        /// <summary>
        /// A dummy cell at the head of the linked list of cells. Its next value
        /// refers to the cell that comes first in the current contents of the list.
        /// </summary>
        private MenuList head;

        /// <summary>
        /// The heads of the per-row lists of cells, each sorted by X-coordinate.
        /// </summary>
        private MenuList[] rows;
        #endregion

        #region methods
        /// <summary>
        /// Constructs a new list instance.
        /// </summary>
        /// <param name="factory">The factory used to provide recycled 
        /// instances of linked lists of cells.</param>
        internal DiskList(AddinDictionary factory)
        {
            head = new MenuList(32767, 32767, 0, 0);
            this.factory = factory;
            // Starts empty. ShowGroup grows it to the Y range, and later resets only clear it.
            rows = new MenuList[0];
            ToggleAssistant();
        }

        internal bool UncheckPage
        {
            get
            {
                return sorted;
            }
        }

        /// <summary>
        /// Only SetCurrentCell lowers activeSession, so this is true once a cell other than the
        /// initial placeholder has been started since the last reset.
        /// </summary>
        internal bool UnregisterActivator
        {
            get
            {
                return activeSession != int.MaxValue;
            }
        }


        /// <summary>
        /// The first linked cell in creation order, not in row order. It is null when nothing has
        /// been appended.
        /// </summary>
        internal MenuList UnregisterMethod
        {
            get
            {
                return head.addressToken;
            }
        }

        /// <summary>
        /// Inserts the specified XY-coordinates into the appropriate position
        /// in the list of pixels.
        /// </summary>
        /// <param name="x">The X-coordinate to be added to the
        /// list.</param>
        /// <param name="y">The Y-coordinate to be added to the
        /// list.</param>
        private void SetCurrentCell(int x, int y)
        {
            // Hits on the same pixel keep accumulating into the current cell. Only a move to
            // another pixel closes it and widens the bounds.
            if (currentCell.uriInitialized != x || currentCell.generatorDisposed != y)
            {
                // The current cell must be linked before it is replaced, or its coverage is lost.
                AppendCurrentCell();
                currentCell = factory.UnregisterPane(x, y, 0, 0);
                if (x < activeSession)
                {
                    activeSession = x;
                }
                if (x > addressToken)
                {
                    addressToken = x;
                }
                if (y < variableID)
                {
                    variableID = y;
                }
                if (y > fontPosition)
                {
                    fontPosition = y;
                }
            }
        }
        /// <summary>
        /// Appends the current cell to the list of pixels when it holds any coverage.
        /// </summary>
        private void AppendCurrentCell()
        {
            // Cells whose cover and area are both zero, including those where contributions cancel
            // out, are never linked and never appear in rows.
            if (tail != currentCell &&
                (currentCell.previousCaption != 0 || currentCell.childVersion != 0))
            {
                tail.addressToken = currentCell;
                tail = currentCell;
            }
        }

        /// <summary>
        /// Inserts the cells covered by a line segment within a single row.
        /// </summary>
        /// <param name="row">The row that contains the segment.</param>
        /// <param name="fromX">The subpixel X-coordinate of the
        /// starting endpoint of the segment.</param>
        /// <param name="fromY">The subpixel offset within the row of the
        /// starting endpoint of the segment.</param>
        /// <param name="toX">The subpixel X-coordinate of the
        /// ending endpoint of the segment.</param>
        /// <param name="toY">The subpixel offset within the row of the
        /// ending endpoint of the segment.</param>
        private void RenderScanline(int row, int fromX, int fromY,
            int toX, int toY)
        {
            // For example, fromX 0x345 lies in pixel 3 with fraction 0x45, that is 69 of 256.
            int x = fromX >> 8;
            int cx = toX >> 8;
            int fractionalX = fromX & 0xff;
            int cfractionalX = toX & 0xff;
            // A horizontal piece adds no cover; it only moves the current cell to the end pixel.
            if (fromY == toY)
            {
                SetCurrentCell(cx, row);
                return;
            }
            int y;
            // When both ends lie in one pixel, cover is the Y span and area is cover times the sum
            // of both X fractions. Fractions 64 and 192 over a span of 256 give area 65536.
            if (x == cx)
            {
                y = toY - fromY;
                currentCell.PublishTreeNode(y, (fractionalX + cfractionalX) * y);
            }
            else
            {
                int bv;
                // The Y advance up to the first pixel boundary is the Y span scaled by the X
                // distance to that boundary, divided by the X span. Going left, the distance is
                // fractionalX and the boundary fraction becomes 0.
                int fv = (0x100 - fractionalX) * (toY - fromY);
                int numerator = 0x100;
                int denominator;
                int bx_incr = 1;
                denominator = toX - fromX;

                if (denominator < 0)
                {
                    fv = fractionalX * (toY - fromY);
                    numerator = 0;
                    bx_incr = -1;
                    denominator = -denominator;
                }

                y = fv / denominator;
                int rem = fv % denominator;
                // C# division truncates toward zero; this turns it into floor division so rem
                // stays between 0 and denominator - 1. For example, -7 / 4 gives -1 remainder -3,
                // adjusted to -2 remainder 1.
                if (rem < 0)
                {
                    y--;
                    rem += denominator;
                }
                currentCell.PublishTreeNode(y, (fractionalX + numerator) * y);

                x += bx_incr;
                SetCurrentCell(x, row);
                fromY += y;

                if (x != cx)
                {
                    // fromY has already moved by y, so toY - fromY + y is the full Y span. The
                    // per-pixel step 256 * span / denominator is split into bv and bRem. rem
                    // accumulates bRem and adds 1 to a step whenever it reaches 0, so the steps
                    // sum exactly.
                    fv = 0x100 * (toY - fromY + y);
                    bv = fv / denominator;
                    int bRem = fv % denominator;
                    if (bRem < 0)
                    {
                        bv--;
                        bRem += denominator;
                    }
                    rem -= denominator;
                    while (x != cx)
                    {
                        y = bv;
                        rem += bRem;
                        if (rem >= 0)
                        {
                            rem -= denominator;
                            y++;
                        }

                        // A fully crossed pixel is entered at one edge and left at the other, so
                        // its X fractions sum to 256.
                        currentCell.PublishTreeNode(y, 0x100 * y);

                        fromY += y;
                        x += bx_incr;
                        SetCurrentCell(x, row);
                    }
                }

                // The last pixel takes whatever Y span is left, so total cover equals the
                // segment's Y span despite rounding.
                y = toY - fromY;

                currentCell.PublishTreeNode(y, (cfractionalX + 0x100 - numerator) * y);
            }
        }

        private void RenderLine(int fromX, int fromY, int toX, int toY)
        {
            // Below 1 << 22 subpixels (16384 pixels), dv << 8 stays under 2^30, so the products
            // below fit in an int.
            int threshold = 1 << 22;
            int dv = toX - fromX;
            int x, cx, fractionalX, cfractionalX;
            int y;
            int numerator;
            int denominator;
            int bv;
            int bRem;
            int rem;
            int t;
            int x2;

            // Lines that span too many subpixels are split into two halves
            // to keep the intermediate values from overflowing.
            if (dv >= threshold || dv <= -threshold)
            {
                // Halving rounds toward negative infinity; halves that are still too long are
                // split again.
                int midX = (fromX + toX) >> 1;
                int midY = (fromY + toY) >> 1;
                RenderLine(fromX, fromY, midX, midY);
                RenderLine(midX, midY, toX, toY);
                return;
            }

            denominator = toY - fromY;
            // From here on, x, cx, fractionalX and cfractionalX hold the row indices and Y
            // fractions of the end points, not X values.
            x = fromY >> 8;
            cx = toY >> 8;
            fractionalX = fromY & 0xff;
            cfractionalX = toY & 0xff;

            if (x == cx)
            {
                RenderScanline(x, fromX, fractionalX, toX, cfractionalX);
            }
            else
            {
                int bx_incr = 1;

                if (dv == 0)
                {
                    // A line of constant X crosses every row in the same column.
                    int pixel_middle = fromX >> 8;
                    // Entry and exit X fractions are equal, so their sum is twice the fraction.
                    // For example, fromX 0x380 lies in pixel 3 with fractionalY 256.
                    int fractionalY = fromX - (pixel_middle << 8) << 1;
                    int span_increment256 = 0x100;
                    if (denominator < 0)
                    {
                        span_increment256 = 0;
                        bx_incr = -1;
                    }

                    x2 = fromX;
                    numerator = span_increment256 - fractionalX;
                    currentCell.PublishTreeNode(numerator, fractionalY * numerator);
                    x += bx_incr;

                    SetCurrentCell(pixel_middle, x);

                    // Each fully crossed row adds cover 256 going down and -256 going up.
                    numerator = span_increment256 + span_increment256 - 0x100;
                    t = fractionalY * numerator;

                    while (x != cx)
                    {
                        // Every interior row gets a fresh empty cell, so setting the values has
                        // the same effect as adding them.
                        currentCell.AddPackage(numerator, t);

                        x += bx_incr;

                        SetCurrentCell(pixel_middle, x);
                    }

                    // The last row is covered from its boundary to the end fraction: cfractionalX
                    // going down, cfractionalX - 256 going up.
                    numerator = cfractionalX - 0x100 + span_increment256;

                    currentCell.PublishTreeNode(numerator, fractionalY * numerator);

                    return;
                }

                // The X advance until the line reaches the first row boundary is dv scaled by the
                // Y distance to that boundary, divided by the Y span.
                bv = (0x100 - fractionalX) * dv;
                numerator = 0x100;
                if (denominator < 0)
                {
                    bv = fractionalX * dv;
                    numerator = 0;
                    bx_incr = -1;
                    denominator = -denominator;
                }

                y = bv / denominator;
                rem = bv % denominator;

                if (rem < 0)
                {
                    y--;
                    rem += denominator;
                }

                // x2 is the subpixel X where the line crosses that row boundary.
                x2 = fromX + y;

                // numerator is the Y fraction of the crossing in the row just left: 256 going down
                // and 0 going up. The next row is entered at 256 - numerator.
                RenderScanline(x, fromX, fractionalX, x2, numerator);

                x += bx_incr;
                SetCurrentCell(x2 >> 8, x);

                if (x != cx)
                {
                    // The X advance per full row is dv * 256 over the Y span, with bRem carried as
                    // in RenderScanline.
                    bv = dv << 8;
                    bRem = bv % denominator;
                    bv /= denominator;
                    if (bRem < 0)
                    {
                        bv--;
                        bRem += denominator;
                    }
                    rem -= denominator;

                    while (x != cx)
                    {
                        y = bv;
                        rem += bRem;

                        if (rem >= 0)
                        {
                            rem -= denominator;
                            y++;
                        }

                        x2 = x2 + y;

                        RenderScanline(x, x2 - y, 0x100 - numerator, x2, numerator);
                        x = x + bx_incr;
                        SetCurrentCell(x2 >> 8, x);
                    }
                }
                // The last piece ends exactly at toX and the end fraction, so rounding never moves
                // the end point.
                RenderScanline(x, x2, 0x100 - numerator, toX, cfractionalX);
            }
        }

        internal void ToggleAssistant()
        {
            // No memory is freed here,
            // It is assumed that we reclaim old memory at the time
            // the scan converter itself goes away
            head.addressToken = null;
            tail = head;  // Back to the dummy cell for appends

            System.Array.Clear(rows, 0, rows.Length);  // Clear all the list heads

            // This placeholder cell sits at 32767 with no coverage; AppendCurrentCell skips it
            // while it stays empty.
            currentCell = factory.UnregisterPane(32767, 32767, 0, 0);  // Reset queue
            lastX = 0;
            lastY = 0;
            activeSession = int.MaxValue;    // Sentinel value
            variableID = int.MaxValue;    // Sentinel value
            addressToken = int.MinValue;  // Sentinel value
            fontPosition = int.MinValue;  // Sentinel value
            sorted = false;
        }

        internal void UncheckAssembly(int x, int y)
        {
            // A move after sorting starts a new set, so the sorted content is dropped first.
            if (sorted)
            {
                ToggleAssistant();
            }
            // A move adds no coverage; it only opens the cell under the new point.
            SetCurrentCell(x >> 8, y >> 8);
            lastX = x;
            lastY = y;
        }


        internal void DeleteFunction(int x, int y)
        {
            if (sorted)
            {
                System.Array.Clear(rows, 0, rows.Length);
                for (MenuList cur = head.addressToken; cur != null; cur = cur.addressToken)
                {
                    cur.activeSession = null;
                }
            }
            RenderLine(lastX, lastY, x, y);
            lastX = x;
            lastY = y;
            // Any new line invalidates earlier sorting.
            sorted = false;
        }

        /// <summary>
        /// Sorts the list of pixels by their relative order along the Y-axis.
        /// </summary>
        internal void ShowGroup()
        {
            if (sorted) // Empty lists or already sorted lists
            {
                return;
            }

            // The last open cell is only linked here; without this step its coverage would be
            // missing from rows.
            AppendCurrentCell();

            if (head.addressToken == null)
            {
                return;
            }

            if (fontPosition > 0 && variableID < 0 && fontPosition >= int.MaxValue + variableID)
            {
                return;
            }

            // There is one entry per row from the minimum to the maximum Y, so rows 10 through 14
            // need 5 entries.
            int ymax = fontPosition - variableID + 1;

            // The array only grows and is reused across resets.
            if (rows.Length < ymax)
            {
                rows = new MenuList[ymax];
            }

            // Each cell is inserted into its row list in X order, and a cell goes before existing
            // cells with equal X. Time grows with the square of the number of cells per row.
            for (MenuList cur = head.addressToken; cur != null; cur = cur.addressToken)
            {
                if (rows[(int)(cur.generatorDisposed - variableID)] == null)
                {
                    rows[(int)(cur.generatorDisposed - variableID)] = cur;
                }
                else
                {
                    MenuList curp = null;
                    MenuList p = rows[(int)(cur.generatorDisposed - variableID)];
                    for (; p != null && p.uriInitialized < cur.uriInitialized; p = p.activeSession)
                    {
                        curp = p;
                    }

                    if (curp == null)  // Becomes the new head of the row
                    {
                        cur.activeSession = p;
                        rows[(int)(cur.generatorDisposed - variableID)] = cur;
                    }
                    else  // Line up the remainder
                    {
                        curp.activeSession = cur;
                        cur.activeSession = p;
                    }
                }
            }

            sorted = true;
        }

        /// <summary>
        /// Valid after ShowGroup for rows from variableID to fontPosition. Rows without cells give
        /// null.
        /// </summary>
        internal MenuList EditRegistry(uint row)
        {
            return rows[(int)(row - variableID)];
        }
        #endregion
    }
}
