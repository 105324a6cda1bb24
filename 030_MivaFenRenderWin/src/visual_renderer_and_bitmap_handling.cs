/*
 * Turns vector outlines into per-pixel coverage and fills coverage runs with image colors.
 * ViewTree flattens a cubic curve into a point list by recursive midpoint halving. DatabaseStream
 * walks lines between 24.8 fixed-point points, adding signed coverage and area into cell records
 * taken from an AssistantHelper pool, and UnregisterEditor then buckets those cells by row in
 * ascending column order. NetworkEventArgs gathers one scanline of coverage bytes into runs of
 * adjacent pixels, optionally scaled by a WindowType clip mask. DockingPaneLayout loops over
 * scanlines, has a FunctionScope such as PackageCollection or GroupSettings sample colors for each
 * run, and passes colors and coverage to DeviceSettings.DisconnectSolution. A contour starts with
 * RemoveTeltanex before any DetachCondition, and UnregisterEditor must run before rows are read
 * through ShowTextFile.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Samples an image stored at 4 bytes per pixel in its first strip, picking one whole pixel per
    /// output sample with no interpolation.
    /// </summary>
    internal class PackageCollection : FunctionScope
    {
        internal PackageCollection(PdfVisualImage nodeDisposed, Builder rootVariable, byte lockEnabled)
            : base(nodeDisposed, rootVariable, lockEnabled)
        {
            // Bytes per pixel; the offset calculation in ViewDeployment multiplies by it.
            propStoreDisposed = 4;
        }

        /// <summary>
        /// Writes childGenerator packed pixels into nodeDisposed starting at index rootVariable for
        /// the run that starts at (lockEnabled, nextLog). HideTreeNode primes lineList with that
        /// start point, shifted by filterPosition and colorInitialized, and HideGroup then yields
        /// one source coordinate per output pixel.
        /// </summary>
        internal override void ViewDeployment(int[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, int childGenerator)
        {
            lineList.HideTreeNode(lockEnabled + filterPosition, nextLog + colorInitialized, childGenerator);

            // Only Strips[0] is read, so the whole image must be in it; an ImageStream of another
            // type makes the cast null and the Strips access throw.
            byte[] pixels = (firstColor.ImageStream as PdfImageStream).Strips[0];
            int width = firstColor.Width;
            int height = firstColor.Height;

            // A do-while writes one pixel even when childGenerator is zero or negative, so callers
            // pass a positive count.
            do
            {
                int offset;
                int x = 0;
                int y = 0;
                lineList.HideGroup(ref x, ref y);
                // HideGroup yields 24.8 fixed-point coordinates; shifting by 8 drops the fraction,
                // so x = 0x0380 picks column 3.
                int column = x >> 8;
                int row = y >> 8;
                // Clamping repeats the edge pixels for coordinates outside the image instead of
                // indexing outside the array.
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= height)
                {
                    row = height - 1;
                }
                // Rows are stored bottom-up: with width 10, height 5, row 1 and column 3 the
                // offset is ((5-1-1)*10+3)*4 = 132.
                offset = (((firstColor.Height - row) - 1) * width + column) * propStoreDisposed;
                // Byte offset+3 lands in bits 24-31, and bytes offset, offset+1 and offset+2 land
                // in bits 16-23, 8-15 and 0-7.
                nodeDisposed[rootVariable++] = ((pixels[offset + 3] << 0x18) + (pixels[offset] << 0x10) + (pixels[offset + 1] << 8)) + pixels[offset + 2];
                // The value returned by Builder.EnableNetwork replaces lineList, so the next
                // HideGroup call reads from it.
                lineList = Builder.EnableNetwork(lineList);
            }
            while (--childGenerator > 0);
        }
    }

    /// <summary>
    /// Samples like PackageCollection for 3 bytes per pixel, taking the top byte of each packed
    /// value from userDataAvailable instead of the image.
    /// </summary>
    internal class GroupSettings : FunctionScope
    {
        internal GroupSettings(PdfVisualImage nodeDisposed, Builder rootVariable, byte lockEnabled)
            : base(nodeDisposed, rootVariable, lockEnabled)
        {
            // Three bytes per pixel; the same example of row 1, column 3 in a 10x5 image gives
            // offset ((5-1-1)*10+3)*3 = 99.
            propStoreDisposed = 3;
        }

        internal override void ViewDeployment(int[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, int childGenerator)
        {
            lineList.HideTreeNode(lockEnabled + filterPosition, nextLog + colorInitialized, childGenerator);

            byte[] pixels = (firstColor.ImageStream as PdfImageStream).Strips[0];
            int width = firstColor.Width;
            int height = firstColor.Height;

            do
            {
                int offset;
                int x = 0;
                int y = 0;
                lineList.HideGroup(ref x, ref y);
                int column = x >> 8;
                int row = y >> 8;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= height)
                {
                    row = height - 1;
                }
                offset = (((firstColor.Height - row) - 1) * width + column) * propStoreDisposed;
                // The top byte is the same for every pixel of the run; the three stored bytes fill
                // bits 16-23, 8-15 and 0-7.
                nodeDisposed[rootVariable++] = (((userDataAvailable << 0x18) + (pixels[offset] << 0x10)) + (pixels[offset + 1] << 8)) + pixels[offset + 2];
                lineList = Builder.EnableNetwork(lineList);
            }
            while (--childGenerator > 0);
        }
    }

    /// <summary>
    /// Reads one-byte entries, passing the image palette to the base class.
    /// </summary>
    internal class ImageToken : BuilderStream
    {
        internal ImageToken(PdfVisualImage nodeDisposed, Builder rootVariable, DatabaseFactory lockEnabled, byte nextLog)
            : base(nodeDisposed, rootVariable, lockEnabled, nodeDisposed.Palette, nextLog)
        {
            // One byte per pixel.
            propStoreDisposed = 1;
        }

        /// <summary>
        /// Clamps the column to 0..captionCache-1 and the row to 0..firstFont-1, then reads
        /// variableCount at row * firstColor.Width + column; for example x = -2, y = 3 reads
        /// variableCount[3 * Width].
        /// </summary>
        internal override int SplitPartition(int nodeDisposed, int rootVariable)
        {
            if (nodeDisposed < 0)
            {
                nodeDisposed = 0;
            }
            if (nodeDisposed >= captionCache)
            {
                nodeDisposed = captionCache - 1;
            }
            if (rootVariable < 0)
            {
                rootVariable = 0;
            }
            if (rootVariable >= firstFont)
            {
                rootVariable = firstFont - 1;
            }
            return variableCount[(rootVariable * firstColor.Width) + nodeDisposed];
        }
    }

    /// <summary>
    /// Pool of SymbolOptions records chained through variableCount: nodeDisposed is the head
    /// sentinel and rootVariable the last record handed out. Records are never removed from the
    /// chain; after BuildProcess rewinds, later SaveOptions calls reuse them in the same order, so
    /// the chain only grows to the largest number handed out between rewinds.
    /// </summary>
    internal class AssistantHelper
    {
        private SymbolOptions nodeDisposed;
        private SymbolOptions rootVariable;

        internal AssistantHelper()
        {
            ExitGroup();
        }

        /// <summary>
        /// Returns the record after the cursor with the given values, allocating and linking a new
        /// one only when the chain ends at the cursor, and advances the cursor to it.
        /// </summary>
        internal SymbolOptions SaveOptions(int nodeDisposed, int rootVariable, int lockEnabled, int nextLog)
        {
            SymbolOptions symbolOpt = this.rootVariable.variableCount;
            if (symbolOpt == null)
            {
                symbolOpt = new SymbolOptions(nodeDisposed, rootVariable, lockEnabled, nextLog);
                this.rootVariable.variableCount = symbolOpt;
            }
            else
            {
                symbolOpt.nodeDisposed = nodeDisposed;
                symbolOpt.rootVariable = rootVariable;
                symbolOpt.lockEnabled = lockEnabled;
                symbolOpt.nextLog = nextLog;
                // A reused record keeps its variableCount link to the rest of the pool but drops
                // its row and list links, so chains from its previous use do not carry over.
                symbolOpt.childGenerator = null;
                symbolOpt.captionCache = null;
            }
            this.rootVariable = this.rootVariable.variableCount;
            return symbolOpt;
        }

        /// <summary>
        /// Rewinds the cursor to the sentinel; records handed out earlier will be overwritten by
        /// the next SaveOptions calls, so anything still holding them sees new values.
        /// </summary>
        internal void BuildProcess()
        {
            rootVariable = nodeDisposed;
        }

        /// <summary>
        /// Replaces the pool with a fresh sentinel at (0x7fff, 0x7fff); earlier records are no
        /// longer reachable through the pool.
        /// </summary>
        internal void ExitGroup()
        {
            nodeDisposed = rootVariable = new SymbolOptions(0x7fff, 0x7fff, 0, 0);
        }
    }

    /// <summary>
    /// One cell record: nodeDisposed and rootVariable are the cell column and row, lockEnabled and
    /// nextLog are the two sums fed by ResolveMenu, childGenerator links the record into its row
    /// list, variableCount into the pool and captionCache into the list of recorded cells.
    /// </summary>
    internal class SymbolOptions
    {
        internal int nodeDisposed;
        internal int rootVariable;
        internal int lockEnabled;
        internal int nextLog;
        internal SymbolOptions childGenerator;
        internal SymbolOptions variableCount;
        internal SymbolOptions captionCache;

        internal SymbolOptions(int nodeDisposed, int rootVariable, int lockEnabled, int nextLog)
        {
            this.nodeDisposed = nodeDisposed;
            this.rootVariable = rootVariable;
            this.nextLog = nextLog;
            this.lockEnabled = lockEnabled;
        }

        internal void DisconnectSolution(int nodeDisposed, int rootVariable, int lockEnabled, int nextLog)
        {
            this.nodeDisposed = nodeDisposed;
            this.rootVariable = rootVariable;
            this.nextLog = nextLog;
            this.lockEnabled = lockEnabled;
        }

        internal void EnableNetwork(int nodeDisposed, int rootVariable)
        {
            this.nodeDisposed = nodeDisposed;
            this.rootVariable = rootVariable;
        }

        /// <summary>
        /// Overwrites both sums, which equals adding only when the record was fresh with zero sums.
        /// </summary>
        internal void HideGroup(int nodeDisposed, int rootVariable)
        {
            nextLog = rootVariable;
            lockEnabled = nodeDisposed;
        }

        /// <summary>
        /// Adds a coverage step and its area weight. DatabaseStream passes the y change in 1/256
        /// pixel and that change times the sum of entry and exit x fractions.
        /// </summary>
        internal void ResolveMenu(int nodeDisposed, int rootVariable)
        {
            nextLog += rootVariable;
            lockEnabled += nodeDisposed;
        }
    }

    /// <summary>
    /// Accumulates the cells crossed by lines in 24.8 fixed point, 256 units per pixel.
    /// childGenerator and captionCache hold the smallest and largest cell column seen,
    /// variableCount and firstFont the smallest and largest row, lockEnabled and nextLog the pen
    /// position. lastTimer heads the recorded-cell list and lineDisposed is its tail; generator
    /// holds one column-sorted list per row after UnregisterEditor, which logCollection marks.
    /// </summary>
    internal class DatabaseStream
    {
        private SymbolOptions nodeDisposed;
        private AssistantHelper rootVariable;
        private int lockEnabled;
        private int nextLog;
        internal int childGenerator;
        internal int variableCount;
        internal int captionCache;
        internal int firstFont;
        private bool logCollection;
        private SymbolOptions lineDisposed;
        private SymbolOptions lastTimer;
        private SymbolOptions[] generator;

        internal DatabaseStream(AssistantHelper nodeDisposed)
        {
            // lastTimer is a sentinel whose captionCache link is the first recorded cell.
            lastTimer = new SymbolOptions(0x7fff, 0x7fff, 0, 0);
            rootVariable = nodeDisposed;
            generator = new SymbolOptions[0];
            TestDeployment();
        }

        internal bool ReplaceStub
        {
            get { return logCollection; }
        }

        /// <summary>
        /// True once some cell other than the reset cell has been entered, because TestDeployment
        /// sets childGenerator to int.MaxValue and only RemoveComponent lowers it.
        /// </summary>
        internal bool NavigateToolbox
        {
            get { return childGenerator != 0x7fffffff; }
        }

        /// <summary>
        /// First recorded cell in entry order, or null when none is recorded.
        /// </summary>
        internal SymbolOptions CheckContext
        {
            get { return lastTimer.captionCache; }
        }

        /// <summary>
        /// Makes cell (nodeDisposed, rootVariable) current. Staying in the same cell keeps adding
        /// to its sums; moving commits the old cell and takes a zeroed record from the pool, so a
        /// cell revisited later gets a second record and both are kept.
        /// </summary>
        private void RemoveComponent(int nodeDisposed, int rootVariable)
        {
            if ((this.nodeDisposed.nodeDisposed != nodeDisposed) || (this.nodeDisposed.rootVariable != rootVariable))
            {
                FindDirectory();
                this.nodeDisposed = this.rootVariable.SaveOptions(nodeDisposed, rootVariable, 0, 0);
                // Bounds widen only on a switch, so the reset cell at 0x7fff never enters them.
                if (nodeDisposed < childGenerator)
                {
                    childGenerator = nodeDisposed;
                }
                if (nodeDisposed > captionCache)
                {
                    captionCache = nodeDisposed;
                }
                if (rootVariable < variableCount)
                {
                    variableCount = rootVariable;
                }
                if (rootVariable > firstFont)
                {
                    firstFont = rootVariable;
                }
            }
        }

        /// <summary>
        /// Appends the current cell to the recorded list unless it already is the tail or both sums
        /// are zero, so empty cells are dropped and a repeated call adds nothing.
        /// </summary>
        private void FindDirectory()
        {
            if ((this.nodeDisposed != lineDisposed) && ((this.nodeDisposed.nextLog != 0) || (this.nodeDisposed.lockEnabled != 0)))
            {
                lineDisposed.captionCache = this.nodeDisposed;
                lineDisposed = this.nodeDisposed;
            }
        }

        /// <summary>
        /// Adds one segment inside cell row nodeDisposed, from x rootVariable at row fraction
        /// lockEnabled to x nextLog at row fraction childGenerator; x values are 24.8 fixed point
        /// and fractions run 0 to 256. The current cell is left at the end column.
        /// </summary>
        private void ConnectActivator(int nodeDisposed, int rootVariable, int lockEnabled, int nextLog, int childGenerator)
        {
            int cellX = rootVariable >> 8;
            int endCellX = nextLog >> 8;
            int fracX1 = rootVariable & 0xff;
            int fracX2 = nextLog & 0xff;
            // Equal fractions mean no vertical movement, so no sums change; only the current cell
            // moves to the end column.
            if (lockEnabled == childGenerator)
            {
                RemoveComponent(endCellX, nodeDisposed);
            }
            else
            {
                int delta;
                // Within one cell: x fractions 64 and 192 with row fractions 0 to 128 give delta
                // 128 and area (64+192)*128 = 32768.
                if (cellX == endCellX)
                {
                    delta = childGenerator - lockEnabled;
                    this.nodeDisposed.ResolveMenu(delta, (fracX1 + fracX2) * delta);
                }
                else
                {
                    // product / dx is the y change until the segment reaches the first vertical
                    // cell edge: the right edge here, the left edge for leftward segments set
                    // below.
                    int product = (0x100 - fracX1) * (childGenerator - lockEnabled);
                    int first = 0x100;
                    int dx;
                    int step = 1;
                    dx = nextLog - rootVariable;
                    if (dx < 0)
                    {
                        product = fracX1 * (childGenerator - lockEnabled);
                        first = 0;
                        step = -1;
                        dx = -dx;
                    }
                    // C# division truncates toward zero; the adjustment floors it, so product -7
                    // with dx 2 gives -3 rem -1, then delta -4 rem 1.
                    delta = product / dx;
                    int remainder = product % dx;
                    if (remainder < 0)
                    {
                        delta--;
                        remainder += dx;
                    }
                    // first is the x fraction at the crossed edge (256 moving right, 0 moving
                    // left), so the area uses entry plus exit fraction as in the single-cell case.
                    this.nodeDisposed.ResolveMenu(delta, (fracX1 + first) * delta);
                    cellX += step;
                    RemoveComponent(cellX, nodeDisposed);
                    lockEnabled += delta;
                    if (cellX != endCellX)
                    {
                        // lockEnabled has already moved by delta, so adding delta back makes this
                        // 256 times the whole y change; lift and rem are the whole and leftover y
                        // change per full cell width.
                        product = 0x100 * ((childGenerator - lockEnabled) + delta);
                        int lift = product / dx;
                        int rem = product % dx;
                        if (rem < 0)
                        {
                            lift--;
                            rem += dx;
                        }
                        // Biasing remainder by -dx lets the loop add one to delta whenever the
                        // carried leftovers reach a whole unit, spreading the fraction without
                        // drift; the last cell takes whatever y change remains.
                        remainder -= dx;
                        while (cellX != endCellX)
                        {
                            delta = lift;
                            remainder += rem;
                            if (remainder >= 0)
                            {
                                remainder -= dx;
                                delta++;
                            }
                            // A full cell spans x fractions 0 to 256, so its area weight is 256
                            // times its y change.
                            this.nodeDisposed.ResolveMenu(delta, 0x100 * delta);
                            lockEnabled += delta;
                            cellX += step;
                            RemoveComponent(cellX, nodeDisposed);
                        }
                    }
                    delta = childGenerator - lockEnabled;
                    // The entry fraction is 256 - first (0 moving right, 256 moving left), giving
                    // area (fracX2 + 256 - first) * delta.
                    this.nodeDisposed.ResolveMenu(delta, ((fracX2 + 0x100) - first) * delta);
                }
            }
        }

        /// <summary>
        /// Adds a line from (nodeDisposed, rootVariable) to (lockEnabled, nextLog) in 24.8 fixed
        /// point, split into per-row segments for ConnectActivator. Lines with |dx| of 0x400000
        /// (16384 pixels) or more are halved recursively, which keeps 0x100 * dx below 2^30 in the
        /// row stepping.
        /// </summary>
        private void SavePage(int nodeDisposed, int rootVariable, int lockEnabled, int nextLog)
        {
            const int dxLimit = 0x400000;
            int dx = lockEnabled - nodeDisposed;
            if ((dx >= dxLimit) || (dx <= -dxLimit))
            {
                int midX = (nodeDisposed + lockEnabled) >> 1;
                int midY = (rootVariable + nextLog) >> 1;
                SavePage(nodeDisposed, rootVariable, midX, midY);
                SavePage(midX, midY, lockEnabled, nextLog);
            }
            else
            {
                int dy = nextLog - rootVariable;
                int cellY = rootVariable >> 8;
                int endCellY = nextLog >> 8;
                int fracY1 = rootVariable & 0xff;
                int fracY2 = nextLog & 0xff;
                // Both ends lie in the same row, so one segment covers the line.
                if (cellY == endCellY)
                {
                    ConnectActivator(cellY, nodeDisposed, fracY1, lockEnabled, fracY2);
                }
                else
                {
                    int increment = 1;
                    // Vertical line: every row touched lies in one column, so each row gets its y
                    // change with area twice the x fraction times that change.
                    if (dx == 0)
                    {
                        int cellX = nodeDisposed >> 8;
                        // twoFracX is the x fraction doubled because entry and exit x are equal; x
                        // = 0x0140 gives 64*2 = 128.
                        int twoFracX = (nodeDisposed - (cellX << 8)) << 1;
                        int first = 0x100;
                        if (dy < 0)
                        {
                            first = 0;
                            increment = -1;
                        }
                        // The first row runs from fracY1 to the edge at 256 going down, or to 0
                        // going up.
                        int delta = first - fracY1;
                        this.nodeDisposed.ResolveMenu(delta, twoFracX * delta);
                        cellY += increment;
                        RemoveComponent(cellX, cellY);
                        // Each full row contributes +256 going down or -256 going up.
                        delta = (first + first) - 0x100;
                        int area = twoFracX * delta;
                        while (cellY != endCellY)
                        {
                            // HideGroup sets rather than adds; the cell is fresh because the row
                            // changed in the RemoveComponent call just before.
                            this.nodeDisposed.HideGroup(delta, area);
                            cellY += increment;
                            RemoveComponent(cellX, cellY);
                        }
                        // The last row runs from the entered edge to fracY2: delta is fracY2 going
                        // down, fracY2 - 256 going up.
                        delta = (fracY2 - 0x100) + first;
                        this.nodeDisposed.ResolveMenu(delta, twoFracX * delta);
                    }
                    else
                    {
                        // product / dy is the x distance covered before the line reaches the row
                        // edge; upward lines use fracY1 as the distance to the top edge and make
                        // dy positive.
                        int product = (0x100 - fracY1) * dx;
                        int first = 0x100;
                        if (dy < 0)
                        {
                            product = fracY1 * dx;
                            first = 0;
                            increment = -1;
                            dy = -dy;
                        }
                        // Floored as in ConnectActivator; a line from (0, 0x80) to (0x200, 0x280)
                        // gives product 128*512, delta 128, so the first row ends at x 128.
                        int delta = product / dy;
                        int remainder = product % dy;
                        if (remainder < 0)
                        {
                            delta--;
                            remainder += dy;
                        }
                        int fromX = nodeDisposed + delta;
                        // Each row segment ends at edge fraction first, and the next row starts at
                        // the opposite edge, 256 - first.
                        ConnectActivator(cellY, nodeDisposed, fracY1, fromX, first);
                        cellY += increment;
                        RemoveComponent(fromX >> 8, cellY);
                        if (cellY != endCellY)
                        {
                            // lift and rem are the x change per full row, spread with the same
                            // carried remainder as the column stepping.
                            product = 0x100 * dx;
                            int lift = product / dy;
                            int rem = product % dy;
                            if (rem < 0)
                            {
                                lift--;
                                rem += dy;
                            }
                            remainder -= dy;
                            while (cellY != endCellY)
                            {
                                delta = lift;
                                remainder += rem;
                                if (remainder >= 0)
                                {
                                    remainder -= dy;
                                    delta++;
                                }
                                int toX = fromX + delta;
                                ConnectActivator(cellY, fromX, 0x100 - first, toX, first);
                                fromX = toX;
                                cellY += increment;
                                RemoveComponent(fromX >> 8, cellY);
                            }
                        }
                        // The last row runs from the entered edge to the true end point.
                        ConnectActivator(cellY, fromX, 0x100 - first, lockEnabled, fracY2);
                    }
                }
            }
        }

        /// <summary>
        /// Clears recorded cells and row lists and sets the bounds to extremes so the first cell
        /// entered sets all four. The current cell becomes a new pool record at (0x7fff, 0x7fff);
        /// the pool cursor is not rewound here.
        /// </summary>
        internal void TestDeployment()
        {
            lastTimer.captionCache = null;
            lineDisposed = lastTimer;
            Array.Clear(generator, 0, generator.Length);
            nodeDisposed = rootVariable.SaveOptions(0x7fff, 0x7fff, 0, 0);
            lockEnabled = 0;
            nextLog = 0;
            childGenerator = (int) 0x7fffffff;
            variableCount = (int) 0x7fffffff;
            captionCache = int.MinValue;
            firstFont = int.MinValue;
            logCollection = false;
        }

        /// <summary>
        /// Starts a contour at (nodeDisposed, rootVariable) in 24.8 fixed point. If the cells were
        /// already sorted, everything is reset first, so a new shape can begin after
        /// UnregisterEditor without calling TestDeployment.
        /// </summary>
        internal void RemoveTeltanex(int nodeDisposed, int rootVariable)
        {
            if (logCollection)
            {
                TestDeployment();
            }
            RemoveComponent(nodeDisposed >> 8, rootVariable >> 8);
            this.lockEnabled = nodeDisposed;
            nextLog = rootVariable;
        }

        /// <summary>
        /// Adds a line from the pen to the given point and moves the pen there; clearing the sorted
        /// flag makes UnregisterEditor rebuild the rows. After a reset with no RemoveTeltanex the
        /// pen is at (0, 0).
        /// </summary>
        internal void DetachCondition(int nodeDisposed, int rootVariable)
        {
            SavePage(lockEnabled, nextLog, nodeDisposed, rootVariable);
            this.lockEnabled = nodeDisposed;
            nextLog = rootVariable;
            logCollection = false;
        }

        /// <summary>
        /// Commits the current cell and buckets all recorded cells by row into generator at index
        /// row - variableCount, each row a list linked through childGenerator in ascending column
        /// order. Nothing happens when already sorted or when no cell was recorded; logCollection
        /// then stays as it was.
        /// </summary>
        internal void UnregisterEditor()
        {
            if (!logCollection)
            {
                SymbolOptions current;
                SymbolOptions cell;
                FindDirectory();
                if (lastTimer.captionCache != null)
                {
                    // With firstFont <= 0 or variableCount >= 0 both bounds share a sign, so
                    // firstFont - variableCount cannot overflow; otherwise nothing is sorted and
                    // logCollection stays false.
                    if (firstFont <= 0 || variableCount >= 0)
                    {
                        // Rows 3 to 7 give 5 buckets.
                        int length = (firstFont - variableCount) + 1;
                        // The row table is reused when large enough, and cleared before each sort.
                        if (generator.Length < length)
                        {
                            generator = new SymbolOptions[length];
                        }
                        Array.Clear(generator, 0, generator.Length);
                        for (cell = lastTimer.captionCache; cell != null; cell = cell.captionCache)
                        {
                            if (generator[cell.rootVariable - variableCount] == null)
                            {
                                cell.childGenerator = null;
                                generator[cell.rootVariable - variableCount] = cell;
                            }
                            else
                            {
                                SymbolOptions previous = null;
                                current = generator[cell.rootVariable - variableCount];
                                // Insertion by column: the walk stops at the first cell whose
                                // column is not smaller, so a cell with an equal column goes
                                // before earlier ones and duplicates stay adjacent.
                                while (current != null && current.nodeDisposed < cell.nodeDisposed)
                                {
                                    previous = current;
                                    current = current.childGenerator;
                                }
                                if (previous == null)
                                {
                                    cell.childGenerator = current;
                                    generator[cell.rootVariable - variableCount] = cell;
                                }
                                else
                                {
                                    previous.childGenerator = cell;
                                    cell.childGenerator = current;
                                }
                            }
                        }
                        logCollection = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the column-sorted cell list of row nodeDisposed, or null for a row without
        /// cells; valid only after UnregisterEditor sorted and for rows from variableCount to
        /// firstFont. The subtraction runs in long before the cast to an index.
        /// </summary>
        internal SymbolOptions ShowTextFile(uint nodeDisposed)
        {
            return generator[(int)((long)(ulong)nodeDisposed - variableCount)];
        }
    }

    /// <summary>
    /// nodeDisposed is a color buffer reused for every run, filled from index 0 by
    /// FunctionScope.ViewDeployment, so it must hold the longest run.
    /// </summary>
    internal class DockingPaneLayout
    {
        internal int[] nodeDisposed;

        internal DockingPaneLayout(int[] nodeDisposed)
        {
            this.nodeDisposed = nodeDisposed;
        }

        /// <summary>
        /// When TogglePlugin returns true, sizes the span builder for columns
        /// nodeHandle.childGenerator to nodeHandle.captionCache with its own byte buffer, then
        /// hands each line produced by UnregisterCondition to lockEnabled.HideTreeNode.
        /// </summary>
        internal void SplitSolution(SymbolConverter nodeDisposed, NetworkEventArgs rootVariable, DeviceSettings lockEnabled, bool nextLog, double childGenerator)
        {
            if (nodeDisposed.TogglePlugin())
            {
                rootVariable.ReplaceStub(nodeDisposed.nodeHandle.childGenerator, nodeDisposed.nodeHandle.captionCache, null);
                while (nodeDisposed.UnregisterCondition(rootVariable, nextLog, childGenerator))
                {
                    lockEnabled.HideTreeNode(rootVariable);
                }
            }
        }

        /// <summary>
        /// Same loop with a FunctionScope as color source: BatchBuildAspect runs once before any
        /// line, UnregisterCondition gets false and 1.0, and each line is painted through
        /// BuildProcess.
        /// </summary>
        internal void SaveOptions(SymbolConverter nodeDisposed, NetworkEventArgs rootVariable, DeviceSettings lockEnabled, FunctionScope nextLog)
        {
            if (nodeDisposed.TogglePlugin())
            {
                rootVariable.ReplaceStub(nodeDisposed.nodeHandle.childGenerator, nodeDisposed.nodeHandle.captionCache, null);
                nextLog.BatchBuildAspect();
                while (nodeDisposed.UnregisterCondition(rootVariable, false, (double) 1.0))
                {
                    BuildProcess(rootVariable, lockEnabled, nextLog);
                }
            }
        }

        /// <summary>
        /// Runs start at index 1, matching NetworkEventArgs. For each run the color buffer is
        /// refilled for its length at its start column on the current line, then passed with the
        /// coverage bytes and the run's offset into them to DisconnectSolution.
        /// </summary>
        internal void BuildProcess(NetworkEventArgs nodeDisposed, DeviceSettings rootVariable, FunctionScope lockEnabled)
        {
            int connectActivator = nodeDisposed.ConnectActivator;
            int savePage = nodeDisposed.SavePage();
            for (int i = 1; i <= savePage; i++)
            {
                lockEnabled.ViewDeployment(this.nodeDisposed, 0, nodeDisposed.lastTimer[i].nodeDisposed, connectActivator, nodeDisposed.lastTimer[i].rootVariable);
                rootVariable.DisconnectSolution(nodeDisposed.lastTimer[i].nodeDisposed, connectActivator, nodeDisposed.lastTimer[i].rootVariable, this.nodeDisposed, 0, nodeDisposed.lineDisposed, nodeDisposed.lastTimer[i].lockEnabled);
            }
        }
    }

    /// <summary>
    /// Builds one scanline: coverage bytes go to a mask surface captionCache or to lineDisposed,
    /// and adjacent pixels merge into runs kept in lastTimer from index 1, each with absolute start
    /// column, length and offset relative to nodeDisposed. rootVariable is the capacity of
    /// lastTimer, lockEnabled the last relative column written, nextLog the current line and
    /// childGenerator the run count.
    /// </summary>
    internal class NetworkEventArgs
    {
        private int nodeDisposed;
        private int rootVariable;
        private int lockEnabled;
        private int nextLog;
        private int childGenerator;
        private int variableCount;
        private IMaskRenderingSurface captionCache;
        /// <summary>
        /// When true, every written pixel gets coverage 0xff regardless of the value passed.
        /// </summary>
        internal bool firstFont;
        /// <summary>
        /// Optional clip mask applied by RemoveComponent; null means no clipping.
        /// </summary>
        internal WindowType logCollection;
        internal byte[] lineDisposed;
        internal ControlDictionary[] lastTimer;
        internal int generator;

        internal NetworkEventArgs()
        {
            nodeDisposed = 0;
            rootVariable = 0;
            // 0x7ffffff0 is never one less than a real column, so the first pixel always opens a
            // new run, and adding 1 to it does not overflow.
            lockEnabled = 0x7ffffff0;
            lineDisposed = null;
            lastTimer = null;
            childGenerator = 0;
            variableCount = 0;
        }

        /// <summary>
        /// Prepares for columns nodeDisposed to rootVariable, writing to surface lockEnabled or,
        /// when it is null, to the byte buffer. length is the column count plus one for the unused
        /// run slot 0: columns 10 to 19 give 11.
        /// </summary>
        internal void ReplaceStub(int nodeDisposed, int rootVariable, IMaskRenderingSurface lockEnabled)
        {
            int length;
            captionCache = lockEnabled;
            variableCount = 0;
            length = rootVariable - nodeDisposed + 2;
            // Growing keeps existing run objects and creates new ones only for added slots; the
            // byte buffer is sized to length, or dropped when a surface is used.
            if (length > this.rootVariable)
            {
                lineDisposed = (lockEnabled == null) ? new byte[length] : null;
                ControlDictionary[] destinationArray = new ControlDictionary[length];
                if (lastTimer == null)
                {
                    lastTimer = destinationArray;
                }
                else
                {
                    Array.Copy(lastTimer, destinationArray, lastTimer.Length);
                    lastTimer = destinationArray;
                }
                for (int i = this.rootVariable; i < length; i++)
                {
                    lastTimer[i] = new ControlDictionary();
                }
                this.rootVariable = length;
            }
            else if (((lineDisposed == null) || (lineDisposed.Length < length)) && (lockEnabled == null))
            {
                lineDisposed = new byte[length];
            }
            this.lockEnabled = 0x7ffffff0;
            this.nodeDisposed = nodeDisposed;
            childGenerator = 0;
        }

        /// <summary>
        /// Records coverage rootVariable for absolute column nodeDisposed on the current line.
        /// Columns must arrive in ascending order to merge: 5, 6, 9 yield run 1 at column 5 of
        /// length 2 and run 2 at column 9 of length 1.
        /// </summary>
        internal void NavigateToolbox(int nodeDisposed, int rootVariable)
        {
            if (firstFont)
            {
                rootVariable = 0xff;
            }
            nodeDisposed -= this.nodeDisposed;
            if (captionCache != null)
            {
                int index = captionCache.GetIndexForPixel(nodeDisposed, nextLog, captionCache.MaskBounds.X1 - this.nodeDisposed, captionCache.MaskBounds.Y1, captionCache.MaskBounds.Width);
                captionCache.GetMaskLine(nodeDisposed, nextLog)[index] = (byte) rootVariable;
            }
            else
            {
                lineDisposed[variableCount + nodeDisposed] = (byte) rootVariable;
            }
            // A column directly after the last one extends the current run; any gap opens a new
            // run.
            if (nodeDisposed == (lockEnabled + 1))
            {
                lastTimer[childGenerator].rootVariable++;
            }
            else
            {
                childGenerator++;
                lastTimer[childGenerator].nodeDisposed = nodeDisposed + this.nodeDisposed;
                lastTimer[childGenerator].rootVariable = 1;
                lastTimer[childGenerator].lockEnabled = nodeDisposed;
            }
            lockEnabled = nodeDisposed;
        }

        /// <summary>
        /// Records rootVariable pixels from column nodeDisposed with one coverage value, written
        /// through TreeNodeSite.NavigateComponent. The last column becomes nodeDisposed +
        /// rootVariable - 1, so an adjacent pixel or run that follows merges into it.
        /// </summary>
        internal void CheckContext(int nodeDisposed, int rootVariable, int lockEnabled)
        {
            int index;
            if (firstFont)
            {
                lockEnabled = 0xff;
            }
            nodeDisposed -= this.nodeDisposed;
            if (captionCache != null)
            {
                index = captionCache.GetIndexForPixel(nodeDisposed, nextLog, captionCache.MaskBounds.X1 - this.nodeDisposed, captionCache.MaskBounds.Y1, captionCache.MaskBounds.Width);
                TreeNodeSite.NavigateComponent(captionCache.GetMaskLine(nodeDisposed, nextLog), index, (byte) lockEnabled, rootVariable);
            }
            else
            {
                TreeNodeSite.NavigateComponent(lineDisposed, variableCount + nodeDisposed, (byte) lockEnabled, rootVariable);
            }
            if (nodeDisposed == (this.lockEnabled + 1))
            {
                lastTimer[childGenerator].rootVariable += rootVariable;
            }
            else
            {
                childGenerator++;
                lastTimer[childGenerator].nodeDisposed = nodeDisposed + this.nodeDisposed;
                lastTimer[childGenerator].rootVariable = rootVariable;
                lastTimer[childGenerator].lockEnabled = nodeDisposed;
            }
            this.lockEnabled = (nodeDisposed + rootVariable) - 1;
        }

        /// <summary>
        /// Sets the current line and, with a clip mask, scales each recorded run's coverage c by
        /// mask value m as (0xff + c * m) &gt;&gt; 8: c 128 with m 255 stays 128, m 0 gives 0, 255
        /// with 255 stays 255. Only runs recorded before the call are scaled.
        /// </summary>
        internal void RemoveComponent(int nodeDisposed)
        {
            int maskIndex;
            byte[] maskLine;
            int index;
            byte[] line;
            int span;
            int i;
            nextLog = nodeDisposed;
            if (logCollection != null)
            {
                if (captionCache != null)
                {
                    for (span = 1; span <= SavePage(); span++)
                    {
                        // The surface path indexes by absolute column; the byte-buffer path below
                        // uses each run's relative offset.
                        index = captionCache.GetIndexForPixel(lastTimer[span].nodeDisposed, nodeDisposed, captionCache.MaskBounds.X1, captionCache.MaskBounds.Y1, captionCache.MaskBounds.Width);
                        line = captionCache.GetMaskLine(lastTimer[span].nodeDisposed, nodeDisposed);
                        maskIndex = logCollection.SaveNetwork(lastTimer[span].nodeDisposed, nodeDisposed);
                        maskLine = logCollection.HideTreeNode(nodeDisposed);
                        for (i = 0; i < lastTimer[span].rootVariable; i++)
                        {
                            line[index + i] = (byte) ((0xff + (line[index + i] * maskLine[maskIndex + i])) >> 8);
                        }
                    }
                }
                else
                {
                    for (span = 1; span <= SavePage(); span++)
                    {
                        maskIndex = logCollection.SaveNetwork(lastTimer[span].nodeDisposed, nodeDisposed);
                        maskLine = logCollection.HideTreeNode(nodeDisposed);
                        for (i = 0; i < lastTimer[span].rootVariable; i++)
                        {
                            lineDisposed[(variableCount + lastTimer[span].lockEnabled) + i] = (byte) ((0xff + (lineDisposed[(variableCount + lastTimer[span].lockEnabled) + i] * maskLine[maskIndex + i])) >> 8);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a new line by clearing the run count and last column; coverage bytes from earlier
        /// lines stay until overwritten.
        /// </summary>
        internal void FindDirectory(int nodeDisposed)
        {
            lockEnabled = 0x7ffffff0;
            childGenerator = 0;
            nextLog = nodeDisposed;
        }

        /// <summary>
        /// Current line, as last set by FindDirectory or RemoveComponent.
        /// </summary>
        internal int ConnectActivator
        {
            get { return nextLog; }
        }

        internal int SavePage()
        {
            return childGenerator;
        }
    }

    /// <summary>
    /// Clip mask view: a mask surface with the origin (nodeDisposed, rootVariable) and width
    /// lockEnabled used to index it.
    /// </summary>
    internal class WindowType
    {
        private int nodeDisposed;
        private int rootVariable;
        private int lockEnabled;
        private int nextLog;
        internal IMaskRenderingSurface childGenerator;

        internal WindowType()
        {
            nodeDisposed = 0;
            rootVariable = 0;
            lockEnabled = 0;
            nextLog = 0;
            childGenerator = null;
        }

        internal WindowType(IMaskRenderingSurface nodeDisposed, int rootVariable, int lockEnabled, int nextLog, int childGenerator)
        {
            DisconnectSolution(nodeDisposed, rootVariable, lockEnabled, nextLog, childGenerator);
        }

        /// <summary>
        /// Index of column nodeDisposed on line rootVariable within the mask line, computed by the
        /// surface from the stored origin and width.
        /// </summary>
        internal int SaveNetwork(int nodeDisposed, int rootVariable)
        {
            return childGenerator.GetIndexForPixel(nodeDisposed, rootVariable, this.nodeDisposed, this.rootVariable, lockEnabled);
        }

        /// <summary>
        /// Returns the bytes from GetMaskLine called with the given value and the stored
        /// rootVariable.
        /// </summary>
        internal byte[] HideTreeNode(int nodeDisposed)
        {
            return childGenerator.GetMaskLine(nodeDisposed, rootVariable);
        }

        /// <summary>
        /// Arguments map to fields shifted by one position: rootVariable goes to nodeDisposed,
        /// lockEnabled to rootVariable, nextLog to lockEnabled, childGenerator to nextLog.
        /// </summary>
        internal void DisconnectSolution(IMaskRenderingSurface nodeDisposed, int rootVariable, int lockEnabled, int nextLog, int childGenerator)
        {
            this.childGenerator = nodeDisposed;
            this.nodeDisposed = rootVariable;
            this.rootVariable = lockEnabled;
            this.lockEnabled = nextLog;
            this.nextLog = childGenerator;
        }
    }

    /// <summary>
    /// Flattens a cubic Bézier curve into a point list by recursive halving; HideGroup and
    /// ResolveMenu read it back one point at a time and share the read position nextLog.
    /// </summary>
    internal class ViewTree
    {
        /// <summary>
        /// Cross products at or below this count as zero, treating a control point as lying on the
        /// chord.
        /// </summary>
        private const double nodeDisposed = 1E-30f;
        private double rootVariable;
        private double lockEnabled;
        private int nextLog;
        private List<FileSerializer> childGenerator;
        private TextFileType variableCount;

        /// <summary>
        /// Only creates the list; the point factory variableCount stays null until
        /// DisconnectSolution sets it, so that call must come before any points are generated.
        /// </summary>
        internal ViewTree(double nodeDisposed, double rootVariable, double lockEnabled, double nextLog, double childGenerator, double variableCount, double captionCache, double firstFont, double logCollection, TextFileType lineDisposed)
        {
            this.childGenerator = new List<FileSerializer>();
        }

        internal void HideTreeNode()
        {
            childGenerator.Clear();
            nextLog = 0;
        }

        /// <summary>
        /// Flattens the curve with control points (nodeDisposed, rootVariable), (lockEnabled,
        /// nextLog), (childGenerator, variableCount), (captionCache, firstFont) after multiplying
        /// all by logCollection, so the tolerances apply in scaled units; with scale 4 the 0.5
        /// distance limit becomes 0.125. Only for a scale above 1 are output points divided back.
        /// </summary>
        internal void DisconnectSolution(double nodeDisposed, double rootVariable, double lockEnabled, double nextLog, double childGenerator, double variableCount, double captionCache, double firstFont, double logCollection, TextFileType lineDisposed)
        {
            this.variableCount = lineDisposed;
            this.childGenerator.Clear();
            // 0.25 is the squared-distance factor (points within 0.5 of the chord pass); 4 bounds
            // the summed second differences for control points on one line.
            this.rootVariable = (double) 0.25f;
            this.lockEnabled = (double) 4f;
            ReplaceStub(nodeDisposed * logCollection, rootVariable * logCollection, lockEnabled * logCollection, nextLog * logCollection, childGenerator * logCollection, variableCount * logCollection, captionCache * logCollection, firstFont * logCollection);
            if (logCollection > (double) 1f)
            {
                for (int i = 0; i < this.childGenerator.Count; i++)
                {
                    this.childGenerator[i].nodeDisposed = this.childGenerator[i].nodeDisposed / logCollection;
                    this.childGenerator[i].rootVariable = this.childGenerator[i].rootVariable / logCollection;
                }
            }
            this.nextLog = 0;
        }

        internal void EnableNetwork()
        {
            nextLog = 0;
        }

        /// <summary>
        /// Returns the next point with 1 for the first point, 2 for later ones and 0 when
        /// exhausted; with 3 points the calls return 1, 2, 2, 0.
        /// </summary>
        internal int HideGroup(ref double nodeDisposed, ref double rootVariable)
        {
            int index;
            if (nextLog >= childGenerator.Count)
            {
                return 0;
            }
            FileSerializer serializer = childGenerator[nextLog++];
            nodeDisposed = serializer.nodeDisposed;
            rootVariable = serializer.rootVariable;
            index = nextLog - 1;
            return ((index == 0) ? 1 : 2);
        }

        /// <summary>
        /// Same iteration, also returning the point's flag: 0 for the two endpoints, 128 for points
        /// added by subdivision.
        /// </summary>
        internal int ResolveMenu(ref double nodeDisposed, ref double rootVariable, ref int lockEnabled)
        {
            int index;
            if (nextLog >= childGenerator.Count)
            {
                return 0;
            }
            FileSerializer serializer = childGenerator[nextLog++];
            nodeDisposed = serializer.nodeDisposed;
            rootVariable = serializer.rootVariable;
            lockEnabled = serializer.lockEnabled;
            index = nextLog - 1;
            return ((index == 0) ? 1 : 2);
        }

        internal int ConnectComponent()
        {
            return childGenerator.Count;
        }

        /// <summary>
        /// The list holds the start point, the subdivision points in curve order, then the end
        /// point.
        /// </summary>
        internal void ReplaceStub(double nodeDisposed, double rootVariable, double lockEnabled, double nextLog, double childGenerator, double variableCount, double captionCache, double firstFont)
        {
            this.childGenerator.Add(this.variableCount.SaveOptions(nodeDisposed, rootVariable, 0));
            NavigateToolbox(nodeDisposed, rootVariable, lockEnabled, nextLog, childGenerator, variableCount, captionCache, firstFont, 0);
            this.childGenerator.Add(this.variableCount.SaveOptions(captionCache, firstFont, 0));
        }

        /// <summary>
        /// Midpoints at three levels give x1234, the curve point at t = 0.5, which splits the curve
        /// into two halves handled recursively until flat enough. Depth starts at 0, and a call at
        /// depth 13 returns without adding a point.
        /// </summary>
        internal void NavigateToolbox(double nodeDisposed, double rootVariable, double lockEnabled, double nextLog, double childGenerator, double variableCount, double captionCache, double firstFont, int logCollection)
        {
            if (logCollection <= 12)
            {
                double x12 = (nodeDisposed + lockEnabled) / 2.0;
                double y12 = (rootVariable + nextLog) / 2.0;
                double x23 = (lockEnabled + childGenerator) / 2.0;
                double y23 = (nextLog + variableCount) / 2.0;
                double x34 = (childGenerator + captionCache) / 2.0;
                double y34 = (variableCount + firstFont) / 2.0;
                double x123 = (x12 + x23) / 2.0;
                double y123 = (y12 + y23) / 2.0;
                double x234 = (x23 + x34) / 2.0;
                double y234 = (y23 + y34) / 2.0;
                double x1234 = (x123 + x234) / 2.0;
                double y1234 = (y123 + y234) / 2.0;
                // d2 and d3 are the distances of the inner control points from the start-end
                // chord, each multiplied by the chord length.
                double dx = captionCache - nodeDisposed;
                double dy = firstFont - rootVariable;
                double d2 = Math.Abs(((lockEnabled - captionCache) * dy) - ((nextLog - firstFont) * dx));
                double d3 = Math.Abs(((childGenerator - captionCache) * dy) - ((variableCount - firstFont) * dx));
                // The index adds 2 when p2 is off the chord and 1 when p3 is, so 0 means both lie
                // on it and 3 means both are off.
                switch (((d2 > ViewTree.nodeDisposed) ? 2 : 0) + ((d3 > ViewTree.nodeDisposed) ? 1 : 0))
                {
                    case 0:
                        // All control points on one line: accept when the summed absolute second
                        // differences of the control polygon are at most 4, adding the curve
                        // midpoint.
                        if ((((Math.Abs(((nodeDisposed + childGenerator) - lockEnabled) - lockEnabled) + Math.Abs(((rootVariable + variableCount) - nextLog) - nextLog)) + Math.Abs(((lockEnabled + captionCache) - childGenerator) - childGenerator)) + Math.Abs(((nextLog + firstFont) - variableCount) - variableCount)) <= this.lockEnabled)
                        {
                            this.childGenerator.Add(this.variableCount.SaveOptions(x1234, y1234, 128));
                            return;
                        }
                        break;

                    case 1:
                        // d3 squared within 0.25 times the squared chord length means p3 lies
                        // within 0.5 of the chord; the midpoint of p2 and p3 is then added.
                        if ((d3 * d3) <= (this.rootVariable * ((dx * dx) + (dy * dy))))
                        {
                            this.childGenerator.Add(this.variableCount.SaveOptions(x23, y23, 128));
                            return;
                        }
                        break;

                    case 2:
                        // Start (0,0), end (10,0) and p2 (3,1) give d2 = 10, and 100 > 0.25 * 100
                        // = 25, so such a curve is split.
                        if ((d2 * d2) <= (this.rootVariable * ((dx * dx) + (dy * dy))))
                        {
                            this.childGenerator.Add(this.variableCount.SaveOptions(x23, y23, 128));
                            return;
                        }
                        break;

                    case 3:
                        // With both points off the chord, their distances are summed before the
                        // same test.
                        if (((d2 + d3) * (d2 + d3)) <= (this.rootVariable * ((dx * dx) + (dy * dy))))
                        {
                            this.childGenerator.Add(this.variableCount.SaveOptions(x23, y23, 128));
                            return;
                        }
                        break;
                }
                // The halves are (p1, p12, p123, p1234) and (p1234, p234, p34, p4), first half
                // first, so added points stay in curve order.
                NavigateToolbox(nodeDisposed, rootVariable, x12, y12, x123, y123, x1234, y1234, logCollection + 1);
                NavigateToolbox(x1234, y1234, x234, y234, x34, y34, captionCache, firstFont, logCollection + 1);
            }
        }
    }
}
