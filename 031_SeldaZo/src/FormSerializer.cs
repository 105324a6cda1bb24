/*
 * Turns line segments given in 24.8 fixed point (whole cell = value >> 8, fraction = value & 0xFF)
 * into grid cells, each holding two running sums. FormSerializer is a reusable pool of
 * ResourceManager cells. PartitionList takes a start point through DeployCommand and lines through
 * UpdateClient, splits each line by row in DisposeServer and by column in ClearView, and adds to
 * cells via BatchBuildFunction and AllocateDialog. NavigateFunction then buckets the finished
 * cells by row, sorted by column, for EnableCondition and OrderToolbar to read. A DeployCommand
 * after sorting starts a fresh shape.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
    /// <summary>
    /// Pool of cells chained through windowInstance. Each IncreaseConfig moves one step along the
    /// chain and reuses cells left from earlier passes before allocating new ones.
    /// </summary>
    internal class FormSerializer
    {
        /// <summary>
        /// Fixed head of the chain; only NavigateTextFile replaces it.
        /// </summary>
        private ResourceManager nextValues;
        /// <summary>
        /// Cell handed out last; the next request takes its windowInstance successor.
        /// </summary>
        private ResourceManager messageSet;

        internal FormSerializer()
        {
            NavigateTextFile();
        }

        /// <summary>
        /// Returns the cell after the current one, set to the given column, row and sums, and makes
        /// it current. A reused cell keeps its windowInstance link, so the rest of the chain stays
        /// available. A new cell is allocated and appended only at the end of the chain.
        /// </summary>
        internal ResourceManager IncreaseConfig(int nextValues, int messageSet, int lineCount, int optionsToken)
        {
            ResourceManager frontier = this.messageSet.windowInstance;
            if (frontier == null)
            {
                frontier = new ResourceManager(nextValues, messageSet, lineCount, optionsToken);
                this.messageSet.windowInstance = frontier;
            }
            else
            {
                frontier.nextValues = nextValues;
                frontier.messageSet = messageSet;
                frontier.lineCount = lineCount;
                frontier.optionsToken = optionsToken;
                // Clearing the row and list links stops a reused cell from splicing stale cells
                // into the row buckets or the used-cell list.
                frontier.nameInstance = null;
                frontier.parentName = null;
            }
            this.messageSet = this.messageSet.windowInstance;
            return frontier;
        }

        /// <summary>
        /// Rewinds to the head, so the next IncreaseConfig calls overwrite the chain from its first
        /// cell instead of growing it.
        /// </summary>
        internal void EnableDrive()
        {
            messageSet = nextValues;
        }

        /// <summary>
        /// Starts a new chain whose head is at 32767,32767 with zero sums. The constructor calls
        /// this, so neither pointer is ever null.
        /// </summary>
        internal void NavigateTextFile()
        {
            nextValues = messageSet = new ResourceManager(32767, 32767, 0, 0);
        }
    }
    /// <summary>
    /// One grid cell. nextValues and messageSet are its column and row, and lineCount and
    /// optionsToken are two running sums. nameInstance links the next cell in the same row after
    /// sorting, windowInstance the next pool cell, and parentName the next cell in the used list.
    /// </summary>
    internal class ResourceManager
    {
        internal int nextValues;
        internal int messageSet;
        internal int lineCount;
        internal int optionsToken;

        internal ResourceManager nameInstance;
        internal ResourceManager windowInstance;
        internal ResourceManager parentName;

        internal ResourceManager(int nextValues, int messageSet, int lineCount, int optionsToken)
        {
            this.nextValues = nextValues;
            this.messageSet = messageSet;
            this.optionsToken = optionsToken;
            this.lineCount = lineCount;
        }

        internal void ShowToolbox(int nextValues, int messageSet, int lineCount, int optionsToken)
        {
            this.nextValues = nextValues;
            this.messageSet = messageSet;
            this.optionsToken = optionsToken;
            this.lineCount = lineCount;
        }

        internal void ExtractFunction(int nextValues, int messageSet)
        {
            this.nextValues = nextValues;
            this.messageSet = messageSet;
        }

        /// <summary>
        /// Overwrites both sums instead of adding; the first argument goes to lineCount, the second
        /// to optionsToken.
        /// </summary>
        internal void OpenCondition(int nextValues, int messageSet)
        {
            optionsToken = messageSet;
            lineCount = nextValues;
        }

        /// <summary>
        /// Adds to both sums while a segment stays in this cell; AllocateDialog(10, 300) twice
        /// leaves lineCount 20 and optionsToken 600.
        /// </summary>
        internal void AllocateDialog(int nextValues, int messageSet)
        {
            optionsToken += messageSet;
            lineCount += nextValues;
        }
    }
    /// <summary>
    /// Collects the cells crossed by a sequence of lines. The private nextValues is the cell being
    /// filled, lineCount and optionsToken the last point passed in, and messageSet the pool all
    /// cells come from.
    /// </summary>
    internal class PartitionList
    {
        private ResourceManager nextValues;
        private FormSerializer messageSet;

        private int lineCount;
        private int optionsToken;

        /// <summary>
        /// Minimum column, minimum row, maximum column and maximum row of cells created by
        /// BatchBuildFunction. They start at int.MaxValue and int.MinValue, so the first cell sets
        /// all four.
        /// </summary>
        internal int nameInstance;
        internal int windowInstance;
        internal int parentName;
        internal int windowCache;

        /// <summary>
        /// Set by NavigateFunction once the buckets are built; cleared by UpdateClient and
        /// AllocateAssembly.
        /// </summary>
        private bool nextId;

        /// <summary>
        /// Tail of the used-cell list, so appending needs no walk.
        /// </summary>
        private ResourceManager lastValues;

        /// <summary>
        /// Sentinel head of the used-cell list. Its parentName is the first real cell.
        /// </summary>
        private ResourceManager handlerSet;

        /// <summary>
        /// Per-row bucket heads, indexed by row minus windowInstance.
        /// </summary>
        private ResourceManager[] fontPosition;

        /// <summary>
        /// handlerSet must exist before AllocateAssembly links from it. The empty fontPosition
        /// array is grown by NavigateFunction when needed.
        /// </summary>
        internal PartitionList(FormSerializer nextValues)
        {
            handlerSet = new ResourceManager(32767, 32767, 0, 0);
            messageSet = nextValues;
            fontPosition = new ResourceManager[0];
            AllocateAssembly();
        }

        internal bool CopyFunction
        {
            get
            {
                return nextId;
            }
        }

        /// <summary>
        /// True once BatchBuildFunction has created a cell since the last reset, because only that
        /// path lowers nameInstance from int.MaxValue.
        /// </summary>
        internal bool RemoveClient
        {
            get
            {
                return nameInstance != int.MaxValue;
            }
        }

        /// <summary>
        /// First flushed cell with nonzero sums, in flush order; null if there is none.
        /// </summary>
        internal ResourceManager OrderToolbar
        {
            get
            {
                return handlerSet.parentName;
            }
        }

        /// <summary>
        /// Makes column nextValues, row messageSet the current cell. If the current cell already
        /// has those coordinates, nothing changes, so repeated calls keep adding to one cell.
        /// Otherwise the old cell is flushed, a zeroed cell is taken from the pool and the bounds
        /// are widened.
        /// </summary>
        private void BatchBuildFunction(int nextValues, int messageSet)
        {
            if (this.nextValues.nextValues != nextValues || this.nextValues.messageSet != messageSet)
            {
                IncreaseDevice();
                this.nextValues = this.messageSet.IncreaseConfig(nextValues, messageSet, 0, 0);
                if (nextValues < nameInstance)
                    nameInstance = nextValues;
                if (nextValues > parentName)
                    parentName = nextValues;
                if (messageSet < windowInstance)
                    windowInstance = messageSet;
                if (messageSet > windowCache)
                    windowCache = messageSet;
            }
        }

        /// <summary>
        /// Appends the current cell to the used list only when a sum is nonzero. Cells crossed with
        /// no net contribution are left out, and their pool slot is simply skipped.
        /// </summary>
        private void IncreaseDevice()
        {
            if (nextValues.optionsToken != 0 || nextValues.lineCount != 0)
            {
                lastValues.parentName = nextValues;
                lastValues = nextValues;
            }
        }


        /// <summary>
        /// Spreads one piece of a line lying in row nextValues across that row's cells. messageSet
        /// and optionsToken are the start and end x in 24.8, and lineCount and nameInstance the
        /// start and end vertical fractions, 0 to 256. Each cell gets the vertical change in its
        /// first sum, and in its second sum that change times the sum of the x fractions at the
        /// cell's edges.
        /// </summary>
        private void ClearView(int nextValues, int messageSet, int lineCount, int optionsToken, int nameInstance)
        {
            int xi = messageSet >> 8;
            int xf = optionsToken >> 8;
            int r1 = messageSet & 0xFF;
            int r2 = optionsToken & 0xFF;

            int j;
            // No vertical change means nothing to add; only the current cell moves to the end
            // column so the next piece continues from there.
            if (lineCount == nameInstance)
            {
                BatchBuildFunction(xf, nextValues);
                return;
            }

            // Start and end in one cell: r1 40, r2 100 and a vertical change of 64 add 64 and 140
            // * 64 = 8960.
            if (xi == xf)
            {
                j = nameInstance - lineCount;
                this.nextValues.AllocateDialog(j, (r1 + r2) * j);
                return;
            }


            // Vertical change up to the first column boundary. When moving left, the distance is
            // r1 and the boundary is at fraction 0, held in p.
            int f = (0x100 - r1) * (nameInstance - lineCount);

            int p = 0x100;

            int dx;
            int dir = 1;

            int q;
            int m;
            dx = optionsToken - messageSet;
            if (dx < 0)
            {
                f = r1 * (nameInstance - lineCount);

                p = 0;

                dir = -1;
                dx = -dx;
            }


            j = f / dx;

            int ee = f % dx;

            // C# division truncates toward zero, and this step turns it into floor division with a
            // remainder in 0..dx-1. For f = -7 and dx = 3, j goes from -2 to -3 and the remainder
            // from -1 to 2.
            if (ee < 0)
            {
                j--;
                ee += dx;
            }
            this.nextValues.AllocateDialog(j, (r1 + p) * j);

            xi += dir;
            BatchBuildFunction(xi, nextValues);

            // q is the fraction at which the next cell is entered: 0 when moving right, 256 when
            // moving left.
            q = 0x100 - p;
            lineCount += j;


            if (xi != xf)
            {
                {
                    // lineCount has already advanced by j, so adding j back gives the whole
                    // vertical change for one full cell width. The loop adds m per cell and
                    // carries the remainder in ee, adding one extra unit when it overflows, so the
                    // per-cell values sum exactly to the total.
                    f = 0x100 * (nameInstance - lineCount + j);
                    m = f / dx;
                    int modulo = f % dx;
                    if (modulo < 0)
                    {
                        m--;
                        modulo += dx;
                    }

                    // Offsetting ee by -dx lets the test ee >= 0 fire when the carried remainder
                    // reaches dx.
                    ee -= dx;
                    while (xi != xf)
                    {
                        j = m;
                        ee += modulo;
                        if (ee >= 0)
                        {
                            ee -= dx;
                            j++;
                        }

                        // A cell crossed edge to edge has fractions summing to 256.
                        this.nextValues.AllocateDialog(j, 0x100 * j);

                        lineCount += j;

                        xi += dir;

                        BatchBuildFunction(xi, nextValues);
                    }
                }
            }

            // The remaining vertical change goes to the end cell, entered at q and left at r2.
            j = nameInstance - lineCount;
            this.nextValues.AllocateDialog(j, (r2 + q) * j);
        }


        /// <summary>
        /// Splits a line from (nextValues, messageSet) to (lineCount, optionsToken), all in 24.8,
        /// into pieces per row, where the rows are messageSet &gt;&gt; 8 through optionsToken
        /// &gt;&gt; 8. Each piece goes to ClearView with its start and end x and its vertical
        /// fractions. yMinusY1 holds lineCount - nextValues and dx holds optionsToken - messageSet.
        /// </summary>
        private void DisposeServer(int nextValues, int messageSet, int lineCount, int optionsToken)
        {
            // If yMinusY1 reaches 1 << 22 (16384 whole units), the line is halved recursively.
            // This keeps 0x100 * yMinusY1 at or below 2^30, so the products below stay in int
            // range.
            int bisectionThreshold = 1 << 0x16;
            int yMinusY1 = lineCount - nextValues;
            if (yMinusY1 >= bisectionThreshold || yMinusY1 <= -bisectionThreshold)
            {
                int xSplit = (nextValues + lineCount) >> 1;
                int ySplit = (messageSet + optionsToken) >> 1;
                DisposeServer(nextValues, messageSet, xSplit, ySplit);
                DisposeServer(xSplit, ySplit, lineCount, optionsToken);
                return;
            }

            int dx = optionsToken - messageSet;

            int xi = messageSet >> 8;
            int xf = optionsToken >> 8;

            int r1 = messageSet & 0xFF;
            int r2 = optionsToken & 0xFF;

            int xj;
            int j;

            int dir;

            int f;
            int m;

            int q, modulo, dsc;
            // Both ends in one row: the whole line is a single ClearView piece.
            if (xi == xf)
            {
                ClearView(xi, nextValues, r1, lineCount, r2);
                return;
            }

            dir = 1;
            // lineCount equals nextValues, so every crossed cell is in column xSplit with the same
            // fraction. deltaX, twice that fraction, stands in for the sum of entry and exit
            // fractions.
            if (yMinusY1 == 0)
            {
                int xSplit = nextValues >> 0x08;
                int deltaX = (nextValues - (xSplit << 0x8)) << 1;
                q = 0x100;
                if (dx < 0)
                {
                    q = 0x0;
                    dir = -1;
                }

                xj = nextValues;
                // First cell spans from r1 to the boundary at q; r1 = 60 moving up gives 196.
                j = q - r1;
                this.nextValues.AllocateDialog(j, deltaX * j);

                xi += dir;

                BatchBuildFunction(xSplit, xi);

                // Each full row adds +256 when q is 256 or -256 when q is 0. Every
                // BatchBuildFunction here enters a new row and so yields a fresh zeroed cell,
                // which lets OpenCondition set the sums instead of adding them.
                j = q + (q - 0x100);

                dsc = deltaX * j;
                while (xi != xf)
                {
                    this.nextValues.OpenCondition(j, dsc);
                    xi += dir;
                    BatchBuildFunction(xSplit, xi);
                }

                // Last cell spans from the entry boundary to r2.
                j = r2 - 0x100 + q;
                this.nextValues.AllocateDialog(j, deltaX * j);
                return;
            }

            // Horizontal travel up to the first row boundary, floor-divided as in ClearView.
            f = (0x100 - r1) * yMinusY1;
            q = 0x100;
            if (dx < 0)
            {
                f = r1 * (yMinusY1);

                q = 0x0;
                dir = -1;
                dx = -dx;
            }

            j = f / dx;
            modulo = f % dx;
            if (modulo < 0)
            {
                j--;
                modulo += dx;
            }

            // xj is where the line crosses into the next row. The first row's piece runs from r1
            // to the boundary q.
            xj = nextValues + j;
            ClearView(xi, nextValues, r1, xj, q);
            xi += dir;
            BatchBuildFunction(xj >> 8, xi);

            if (xi != xf)
            {
                // Horizontal travel per full row, split into a floored step m and a remainder dsc
                // so the crossing x stays exact from row to row.
                f = 0x100 * yMinusY1;
                m = f / dx;
                dsc = f % dx;
                if (dsc < 0)
                {
                    m--;
                    dsc += dx;
                }

                modulo -= dx;
                while (xi != xf)
                {
                    j = m;
                    modulo += dsc;
                    if (modulo >= 0)
                    {
                        modulo -= dx;
                        j++;
                    }

                    int xNext = xj + j;
                    // Middle rows are crossed fully, entered at 256 - q and left at q.
                    ClearView(xi, xj, 0x100 - q, xNext, q);
                    xj = xNext;
                    xi += dir;
                    BatchBuildFunction(xj >> 8, xi);
                }
            }

            // Final piece from the last crossing to the end point.
            ClearView(xi, xj, 0x100 - q, lineCount, r2);
        }

        /// <summary>
        /// Resets for a new shape. It empties the used list and buckets, takes a zero-sum
        /// placeholder cell at 32767,32767 from the pool, and resets the bounds and the sorted
        /// flag. The pool is not rewound here.
        /// </summary>
        internal void AllocateAssembly()
        {
            handlerSet.parentName = null;
            lastValues = handlerSet;
            System.Array.Clear(fontPosition, 0, fontPosition.Length);
            // The placeholder has zero sums, so IncreaseDevice leaves it out of the list when the
            // first real cell replaces it.
            nextValues = messageSet.IncreaseConfig(32767, 32767, 0, 0);
            lineCount = 0;
            optionsToken = 0;
            nameInstance = int.MaxValue;
            windowInstance = int.MaxValue;
            parentName = int.MinValue;
            windowCache = int.MinValue;
            nextId = false;
        }

        /// <summary>
        /// Starts a contour at the 24.8 point (nextValues, messageSet). If the previous shape was
        /// already sorted, everything is reset first.
        /// </summary>
        internal void DeployCommand(int nextValues, int messageSet)
        {
            if (nextId)
                AllocateAssembly();
            BatchBuildFunction(nextValues >> 8, messageSet >> 8);
            lineCount = nextValues;
            optionsToken = messageSet;
        }

        /// <summary>
        /// Adds the line from the stored point to this one, stores the new point and marks the
        /// buckets stale.
        /// </summary>
        internal void UpdateClient(int nextValues, int messageSet)
        {
            DisposeServer(lineCount, optionsToken, nextValues, messageSet);
            lineCount = nextValues;
            optionsToken = messageSet;
            nextId = false;
        }

        /// <summary>
        /// Flushes the current cell, then places every used cell in its row bucket, kept sorted by
        /// column through nameInstance. Later calls return at once until UpdateClient clears
        /// nextId.
        /// </summary>
        internal void NavigateFunction()
        {
            if (nextId)
                return;
            IncreaseDevice();
            if (handlerSet.parentName == null)
                return;
            if (windowCache > 0 && windowInstance < 0)
                return;
            // One bucket per row from minimum to maximum, so rows 5 to 12 need 8. The array only
            // grows.
            int num = windowCache - windowInstance + 1;
            if (fontPosition.Length < num)
            {
                fontPosition = new ResourceManager[num];
            }
            ResourceManager temp1, temp2;
            for (ResourceManager temp3 = handlerSet.parentName; temp3 != null; temp3 = temp3.parentName)
            {
                if (fontPosition[temp3.messageSet - windowInstance] == null)
                    fontPosition[temp3.messageSet - windowInstance] = temp3;
                else
                {
                    temp2 = null;
                    temp1 = fontPosition[temp3.messageSet - windowInstance];
                    // Stops at the first cell whose column is not smaller; a new cell with an
                    // equal column goes before the existing one.
                    for (; temp1 != null && temp1.nextValues < temp3.nextValues; temp1 = temp1.nameInstance)
                        temp2 = temp1;
                    if (temp2 == null)
                    {
                        temp3.nameInstance = temp1;
                        fontPosition[temp3.messageSet - windowInstance] = temp3;
                    }
                    else
                    {
                        temp2.nameInstance = temp3;
                        temp3.nameInstance = temp1;
                    }
                }
            }
            nextId = true;
        }

        /// <summary>
        /// Head of the sorted bucket for row nextValues, or null for an empty row. Valid after
        /// NavigateFunction and for rows windowInstance..windowCache.
        /// </summary>
        internal ResourceManager EnableCondition(uint nextValues)
        {
            return fontPosition[(int) (nextValues - windowInstance)];
        }
    }
    /// <summary>
    /// Three-value record that the ResourceService subclasses read as a span: nextValues is the
    /// start x, and messageSet and lineCount are passed straight on.
    /// </summary>
    internal class SolutionAttribute
    {
        internal int nextValues;
        internal int messageSet;
        internal int lineCount;
    }
    /// <summary>
    /// Pairs a mask surface, held in nameInstance, with stored values passed to its queries.
    /// </summary>
    internal class OutlineEditor
    {
        private int nextValues;
        private int messageSet;
        private int lineCount;
        private int optionsToken;

        internal IMaskRenderingSurface nameInstance;

        internal OutlineEditor()
        {
            nextValues = 0; messageSet = 0; lineCount = 0; optionsToken = 0;
            nameInstance = null;
        }
        internal OutlineEditor(IMaskRenderingSurface nextValues, int messageSet, int lineCount, int optionsToken, int nameInstance)
        {
            ShowToolbox(nextValues, messageSet, lineCount, optionsToken, nameInstance);
        }

        /// <summary>
        /// Forwards the pixel position together with the stored nextValues, messageSet and
        /// lineCount to GetIndexForPixel.
        /// </summary>
        internal int UnregisterDrive(int nextValues, int messageSet)
        {
            return nameInstance.GetIndexForPixel(nextValues, messageSet, this.nextValues, this.messageSet, lineCount);
        }

        /// <summary>
        /// The argument is the first GetMaskLine argument; the stored messageSet is the second.
        /// </summary>
        internal byte[] FindXmlFile(int nextValues)
        {
            return nameInstance.GetMaskLine(nextValues, messageSet);
        }

        /// <summary>
        /// The fields shift one parameter along: the surface goes to nameInstance, and each int
        /// goes to the field named like the parameter before it.
        /// </summary>
        internal void ShowToolbox(IMaskRenderingSurface nextValues, int messageSet, int lineCount, int optionsToken, int nameInstance)
        {
            this.nameInstance = nextValues;
            this.nextValues = messageSet;
            this.messageSet = lineCount;
            this.lineCount = optionsToken;
            this.optionsToken = nameInstance;
        }
    }
}
