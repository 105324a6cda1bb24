/*
 * Turns vector paths into anti-aliased coverage and writes it into pixel surfaces. DiskType takes
 * path vertices, which may first be transformed by a matrix, clipped to a box, or dashed and
 * stroked. It scales them to 24.8 fixed point and feeds move, line and close steps to
 * ConditionOptions. ConditionOptions splits each edge into per-pixel cells that hold cover and
 * area, taking the cells from a reusable ActionTree pool, and links them per row in ascending x
 * once sorted. DiskType then sweeps the sorted rows, turns cover and area into alpha under the
 * fill mode, and fills an OutlineProvider scanline row by row, which AssemblyFactory or
 * ResourceLayout pass on to their surfaces; the required order is reset, add paths, JoinDirectory,
 * then NavigatePackage until it returns false.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Writes scanline spans and blits into a PdfStripRenderingSurface whose Bitmap is an array of
    /// Int32 rows; every call turns absolute coordinates into surface-local ones by subtracting
    /// Bounds.X1 and Bounds.Y1, then hands the row, offset and source data to the inherited
    /// generatorPosition.EnableMenu.
    /// </summary>
    internal class AssemblyFactory : ReferenceOptions
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface;

        internal AssemblyFactory(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        internal override void BuildDomain(OutlineProvider scanline)
        {
            // IncreaseConfig gives the row this scanline holds; spans are read from index 1 up to
            // ClearPlugin() inclusive, so slot 0 is never used here.
            int y = scanline.IncreaseConfig;

            for (int spanCount = scanline.ClearPlugin(), index = 1; index <= spanCount; index++)
            {
                TemplateStream span = scanline.generatorList[index];
                // Each span supplies its start x (reasonCount) and length (nextNames), and its
                // lastCaption goes in as the last argument next to the scanline's previousOptions
                // and parentVersion.
                generatorPosition.EnableMenu(surface.Bitmap[y - surface.Bounds.Y1], span.reasonCount - surface.Bounds.X1, span.nextNames, scanline.previousOptions, scanline.parentVersion, span.lastCaption);
            }
        }

        /// <summary>
        /// Writes one run of length pixels on row y starting at x, reading colors and coverage from
        /// the given arrays at their offsets.
        /// </summary>
        internal override void ListMenuItem(int x, int y, int length, int[] colors, int colorOffset, Byte[] covers, int coverOffset)
        {
            generatorPosition.EnableMenu(surface.Bitmap[y - surface.Bounds.Y1], x - surface.Bounds.X1, length, colors, colorOffset, covers, coverOffset);
        }

        internal override void BuildAspect(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            // The source must be the same row-array surface type; for any other type the cast
            // yields null.
            Int32[][] sourceRows = (source as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int>).Bitmap;
            int maskX = sourceX;
            int maskRowStep = 0;
            Byte[][] maskRows;

            // Without a mask, one row of 255 bytes as wide as the source stands in for full
            // coverage, and maskRowStep stays 0 so every copied row reads that same row from index
            // 0.
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskRows = new Byte[1][];
                maskRows[0] = new Byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 255;
                }
            }
            else
            {
                // With a mask, copied row r reads mask row r counted from 0, not from sourceY,
                // starting at column sourceX.
                maskRowStep = 1;
                maskRows = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // Target row is row + targetY and source row is row + sourceY, each shifted by its
                // own surface bounds. Example: targetY 10 with Bounds.Y1 4 makes row 0 write
                // Bitmap[6].
                generatorPosition.EnableMenu(surface.Bitmap[row + targetY - surface.Bounds.Y1], targetX - surface.Bounds.X1, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX - source.Bounds.X1, maskRows[row * maskRowStep], maskX);
            }
        }
    }

    /// <summary>
    /// Same role as AssemblyFactory for a PdfByteRenderingSurface, whose Bitmap is one flat byte
    /// array with 4 bytes per pixel, so every position becomes ((y - Bounds.Y1) * Width + (x -
    /// Bounds.X1)) * 4.
    /// </summary>
    internal class ResourceLayout : ReferenceOptions
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;

        /// <summary>
        /// Scratch space for the colors unpacked by ListMenuItem; 131072 bytes hold 32768 pixels at
        /// 4 bytes each, so a run may not be longer than 32768 pixels.
        /// </summary>
        private Byte[] pixelBuffer;
        private const Int32 MaxPixels = 32768;

        internal ResourceLayout(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            pixelBuffer = new Byte[131072];
        }

        internal override void BuildDomain(OutlineProvider scanline)
        {
            int y = scanline.IncreaseConfig;

            for (int spanCount = scanline.ClearPlugin(), index = 1; index <= spanCount; index++)
            {
                TemplateStream span = scanline.generatorList[index];
                // Example: with Bounds at 0,0 and Width 100, a span at x 5 on row 2 starts at byte
                // (2 * 100 + 5) * 4 = 820.
                generatorPosition.EnableMenu(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (span.reasonCount - surface.Bounds.X1)) * 4, span.nextNames, scanline.previousOptions, scanline.parentVersion, span.lastCaption);
            }
        }

        internal override void ListMenuItem(int x, int y, int length, int[] colors, int colorOffset, Byte[] covers, int coverOffset)
        {
            // Each Int32 color is unpacked into 4 bytes in the order bits 16-23, 8-15, 0-7, 24-31,
            // so 0x80FF4020 becomes FF 40 20 80; the buffer is overwritten on every call.
            for (int i = 0; i < length; i++)
            {
                pixelBuffer[4 * i + 3] = (Byte)((colors[colorOffset + i] >> 24) & 0xff);
                pixelBuffer[4 * i] = (Byte)((colors[colorOffset + i] >> 16) & 0xff);
                pixelBuffer[4 * i + 1] = (Byte)((colors[colorOffset + i] >> 8) & 0xff);
                pixelBuffer[4 * i + 2] = (Byte)(colors[colorOffset + i] & 0xff);
            }

            generatorPosition.EnableMenu(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 4, length, pixelBuffer, 0, covers, coverOffset);
        }

        internal override void BuildAspect(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            // The source must be a PdfByteRenderingSurface; for any other type the cast yields
            // null.
            Byte[] sourcePixels = (source as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

            int maskX = sourceX;
            // With a mask, its Gray8 bitmap is indexed as a one-byte-per-pixel image as wide as
            // the source: row * source.Width + sourceX.
            int maskRowStep = source.Width;
            Byte[] maskPixels;

            // With no mask, one 255-filled row is used and maskRowStep 0 keeps every row's mask
            // index at 0.
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskRowStep = 0;

                maskPixels = new Byte[source.Width];
                for (int i = 0; i < maskPixels.Length; i++)
                {
                    maskPixels[i] = 255;
                }
            }
            else
            {
                maskPixels = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // Target and source byte offsets are multiplied by 4 because both store 4 bytes
                // per pixel; the mask index is not, because the mask stores one byte per pixel.
                generatorPosition.EnableMenu(surface.Bitmap, ((row + targetY - surface.Bounds.Y1) * surface.Width + (targetX - surface.Bounds.X1)) * 4, width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 4, maskPixels, row * maskRowStep + maskX);
            }
        }
    }

    /// <summary>
    /// A reusable pool of cells chained through generatorPosition behind a sentinel at 32767,32767.
    /// TestDialog hands out the cell after currentCell, reusing it when one exists and appending a
    /// new one otherwise. SelectQueue rewinds so that later calls overwrite cells from the start,
    /// and UpdateDialog drops the whole chain.
    /// </summary>
    internal class ActionTree
    {
        private MenuDictionary firstCell;

        private MenuDictionary currentCell;

        internal ActionTree()
        {
            UpdateDialog();
        }

        internal MenuDictionary TestDialog(Int32 x, Int32 y, Int32 cover, Int32 area)
        {
            MenuDictionary cell = currentCell.generatorPosition;

            if (cell == null)
            {
                cell = new MenuDictionary(x, y, cover, area);
                currentCell.generatorPosition = cell;
            }
            else
            {
                // A reused cell gets all four values overwritten and its row and list links
                // cleared, so links from an earlier outline cannot carry over.
                cell.reasonCount = x;
                cell.nextNames = y;
                cell.lastCaption = cover;
                cell.windowEnabled = area;
                cell.lineHeader = null;
                cell.parentVariable = null;
            }

            // Advancing makes the next call return the following cell in the chain.
            currentCell = currentCell.generatorPosition;
            return cell;
        }

        internal void SelectQueue()
        {
            currentCell = firstCell;
        }

        internal void UpdateDialog()
        {
            firstCell = currentCell = new MenuDictionary(32767, 32767, 0, 0);
        }
    }

    /// <summary>
    /// One pixel cell: reasonCount and nextNames are its cell x and y, lastCaption the summed cover
    /// and windowEnabled the summed area. lineHeader links the cells of one row in x order after
    /// sorting, generatorPosition links the pool chain, and parentVariable links the list of
    /// committed cells.
    /// </summary>
    internal class MenuDictionary
    {
        internal Int32 reasonCount;
        internal Int32 nextNames;
        internal Int32 lastCaption;
        internal Int32 windowEnabled;
        internal MenuDictionary lineHeader;

        internal MenuDictionary generatorPosition;
        internal MenuDictionary parentVariable;

        internal MenuDictionary(Int32 x, Int32 y, Int32 cover, Int32 area)
        {
            reasonCount = x;
            nextNames = y;
            windowEnabled = area;
            lastCaption = cover;
        }

        internal void ListMenuItem(Int32 x, Int32 y, Int32 cover, Int32 area)
        {
            reasonCount = x;
            nextNames = y;
            windowEnabled = area;
            lastCaption = cover;
        }

        internal void BuildAspect(Int32 x, Int32 y)
        {
            reasonCount = x;
            nextNames = y;
        }

        internal void EditPartition(Int32 cover, Int32 area)
        {
            windowEnabled = area;
            lastCaption = cover;
        }

        /// <summary>
        /// Adds rather than assigns, so several edge pieces crossing the same cell sum their cover
        /// and area.
        /// </summary>
        internal void SplitMenu(Int32 cover, Int32 area)
        {
            windowEnabled += area;
            lastCaption += cover;
        }
    }

    /// <summary>
    /// Collects the edges of one outline as cells and sorts them by row. Coordinates are 24.8 fixed
    /// point: x &gt;&gt; 8 is the cell and x &amp; 0xFF the position inside it in 1/256 steps.
    /// lineHeader, generatorPosition, parentVariable and timerLength hold the minimum x, minimum y,
    /// maximum x and maximum y of the cells entered.
    /// </summary>
    internal class ConditionOptions
    {
        private MenuDictionary currentCell;
        private ActionTree cellPool;

        private Int32 currentX;
        private Int32 currentY;
        internal Int32 lineHeader;
        internal Int32 generatorPosition;
        internal Int32 parentVariable;
        internal Int32 timerLength;

        /// <summary>
        /// True after RebuildOutline has sorted the cells; any new edge clears it, and a move after
        /// sorting starts a fresh outline.
        /// </summary>
        private Boolean sorted;

        private MenuDictionary lastCell;
        private MenuDictionary headCell;
        /// <summary>
        /// Row heads indexed by y minus generatorPosition; the array only grows and is cleared on
        /// reset.
        /// </summary>
        private MenuDictionary[] sortedRows;

        internal ConditionOptions(ActionTree cellPool)
        {
            headCell = new MenuDictionary(32767, 32767, 0, 0);
            this.cellPool = cellPool;
            sortedRows = new MenuDictionary[0];
            CleanPackage();
        }

        internal Boolean SaveReference
        {
            get { return sorted; }
        }

        /// <summary>
        /// True once any cell has been entered, because entering a cell lowers the minimum x below
        /// Int32.MaxValue.
        /// </summary>
        internal Boolean SortDevice
        {
            get { return (lineHeader != Int32.MaxValue); }
        }

        /// <summary>
        /// First committed cell, or null when no cell held any cover or area.
        /// </summary>
        internal MenuDictionary OpenContext
        {
            get { return headCell.parentVariable; }
        }

        /// <summary>
        /// Moving to a different cell commits the current one and takes a zeroed cell from the
        /// pool, while staying in the same cell keeps adding into it. The bounds are only widened
        /// when the cell changes.
        /// </summary>
        private void SetCurrentCell(Int32 x, Int32 y)
        {
            if ((currentCell.reasonCount != x) || (currentCell.nextNames != y))
            {
                AddCurrentCell();
                currentCell = cellPool.TestDialog(x, y, 0, 0);

                if (x < lineHeader)
                {
                    lineHeader = x;
                }
                if (x > parentVariable)
                {
                    parentVariable = x;
                }

                if (y < generatorPosition)
                {
                    generatorPosition = y;
                }
                if (y > timerLength)
                {
                    timerLength = y;
                }
            }
        }

        private void AddCurrentCell()
        {
            // Cells with zero cover and zero area cannot change any alpha, so they are not linked;
            // this also skips the 32767,32767 placeholder set by CleanPackage.
            if ((currentCell.windowEnabled != 0) || (currentCell.lastCaption != 0))
            {
                lastCell.parentVariable = currentCell;
                lastCell = currentCell;
            }
        }

        /// <summary>
        /// Spreads an edge piece lying inside cell row ey over the cells it crosses; y1 and y2 are
        /// positions inside that row in 0..256, while x1 and x2 are full 24.8 values. Each touched
        /// cell gets cover equal to its y extent and area equal to (entry fx + exit fx) * cover.
        /// </summary>
        private void RenderHorizontalLine(Int32 ey, Int32 x1, Int32 y1, Int32 x2, Int32 y2)
        {
            Int32 ex1 = x1 >> 8;
            Int32 ex2 = x2 >> 8;
            Int32 fx1 = x1 & 0xFF;
            Int32 fx2 = x2 & 0xFF;

            // A flat piece adds no cover, but the current cell still moves to the end so the next
            // piece starts in the right cell.
            if (y1 == y2)
            {
                SetCurrentCell(ex2, ey);
                return;
            }
            Int32 delta;

            // Example: fx1 64, fx2 192 and y from 0 to 100 inside one cell add cover 100 and area
            // 256 * 100.
            if (ex1 == ex2)
            {
                delta = y2 - y1;
                currentCell.SplitMenu(delta, (fx1 + fx2) * delta);
                return;
            }

            // p is the y change up to the first vertical cell border, scaled by dx: the distance
            // from fx1 to 256 going right, or from fx1 to 0 going left.
            Int32 p = (256 - fx1) * (y2 - y1);
            Int32 first = 256;
            Int32 dx, increment = 1;

            dx = x2 - x1;
            if (dx < 0)
            {
                p = fx1 * (y2 - y1);
                first = 0;
                increment = -1;
                dx = -dx;
            }

            // C# division truncates toward zero, so lowering delta and adding dx to mod turns it
            // into floor division with the remainder kept in 0..dx-1. Example: -5 / 3 gives -1
            // remainder -2, adjusted to -2 remainder 1.
            delta = p / dx;
            Int32 lift, mod = p % dx;
            if (mod < 0)
            {
                delta--;
                mod += dx;
            }

            // Example: x1 64, x2 320, y from 0 to 256 gives dx 256, p 192 * 256 and delta 192, so
            // the first cell gets cover 192 and area 320 * 192, and the last cell gets the
            // remaining 64 with area 64 * 64.
            currentCell.SplitMenu(delta, (fx1 + first) * delta);

            ex1 += increment;
            SetCurrentCell(ex1, ey);

            y1 += delta;

            if (ex1 != ex2)
            {
                // lift and rem are the whole part and remainder of the y change over one full
                // 256-wide cell, and mod carries the error so that rounding does not drift across
                // many cells.
                p = 256 * (y2 - y1 + delta);
                lift = p / dx;
                Int32 rem = p % dx;
                if (rem < 0)
                {
                    lift--;
                    rem += dx;
                }

                // Subtracting dx up front lets the test mod >= 0 catch the moment the summed
                // remainders reach a whole unit, which adds 1 to that cell's delta.
                mod -= dx;

                while (ex1 != ex2)
                {
                    delta = lift;
                    mod += rem;

                    if (mod >= 0)
                    {
                        mod -= dx;
                        delta++;
                    }

                    // A fully crossed cell gets area 256 * delta because the edge enters at one
                    // side and leaves at the other, giving 0 + 256 or 256 + 0.
                    currentCell.SplitMenu(delta, 256 * delta);

                    y1 += delta;
                    ex1 += increment;

                    SetCurrentCell(ex1, ey);
                }
            }

            // Whatever y change is left goes to the last cell, so the cover summed over the piece
            // always equals y2 - y1 regardless of rounding.
            delta = y2 - y1;

            currentCell.SplitMenu(delta, (fx2 + 256 - first) * delta);
        }

        /// <summary>
        /// Splits an edge in 24.8 coordinates into one piece per cell row and passes each piece to
        /// RenderHorizontalLine, advancing x with the same floor-rounded lift, rem and mod
        /// stepping.
        /// </summary>
        private void RenderLine(Int32 x1, Int32 y1, Int32 x2, Int32 y2)
        {
            Int32 dxLimit = 4194304;
            Int32 dx = x2 - x1;
            Int32 dy;
            Int32 ey1;
            Int32 ey2;
            Int32 fy1;
            Int32 fy2;
            Int32 xFrom;
            Int32 xTo;
            Int32 p;
            Int32 rem;
            Int32 mod;
            Int32 lift;
            Int32 delta;
            Int32 first;
            Int32 increment;

            // Edges wider than 4194304 (16384 pixels) are halved recursively, which keeps products
            // such as 256 * dx within 2^30 and so inside Int32.
            if ((dx >= dxLimit) || (dx <= -dxLimit))
            {
                Int32 cx = (x1 + x2) >> 1;
                Int32 cy = (y1 + y2) >> 1;
                RenderLine(x1, y1, cx, cy);
                RenderLine(cx, cy, x2, y2);
                return;
            }

            dy = y2 - y1;

            ey1 = y1 >> 8;
            ey2 = y2 >> 8;
            fy1 = y1 & 0xff;
            fy2 = y2 & 0xff;

            // An edge inside a single row needs no row splitting.
            if (ey1 == ey2)
            {
                RenderHorizontalLine(ey1, x1, fy1, x2, fy2);
                return;
            }

            increment = 1;

            // A vertical edge touches one cell per row, all at the same fx, so each row's area is
            // simply 2 * fx * cover.
            if (dx == 0)
            {
                Int32 ex = x1 >> 8;
                Int32 twoFx = (x1 - (ex << 8)) << 1;
                first = 256;

                if (dy < 0)
                {
                    first = 0;
                    increment = -1;
                }

                // Example going down from y 100 to y 600: row 0 gets cover 156, row 1 a full 256
                // and row 2 the remaining 88, for a total of 500.
                delta = first - fy1;
                currentCell.SplitMenu(delta, twoFx * delta);
                ey1 += increment;

                SetCurrentCell(ex, ey1);

                delta = first + first - 256;

                Int32 area = twoFx * delta;

                while (ey1 != ey2)
                {
                    // Middle rows always start in a freshly taken cell, so assigning rather than
                    // adding is enough.
                    currentCell.EditPartition(delta, area);

                    ey1 += increment;
                    SetCurrentCell(ex, ey1);
                }

                delta = (fy2 - 256) + first;
                currentCell.SplitMenu(delta, twoFx * delta);

                return;
            }

            // p is the x change needed to reach the first row border, scaled by dy: (256 - fy1) *
            // dx going down or fy1 * dx going up, later divided by the absolute dy.
            p = (256 - fy1) * dx;
            first = 256;

            if (dy < 0)
            {
                p = fy1 * dx;
                first = 0;
                increment = -1;
                dy = -dy;
            }

            delta = p / dy;
            mod = p % dy;

            if (mod < 0)
            {
                delta--;
                mod += dy;
            }

            xFrom = x1 + delta;
            // The first piece runs from fy1 to the row border, which is 256 going down and 0 going
            // up.
            RenderHorizontalLine(ey1, x1, fy1, xFrom, first);

            ey1 += increment;
            SetCurrentCell(xFrom >> 8, ey1);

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

                    xTo = xFrom + delta;
                    // Each middle piece covers its whole row, from the opposite border to first.
                    RenderHorizontalLine(ey1, xFrom, 256 - first, xTo, first);
                    xFrom = xTo;

                    ey1 += increment;
                    SetCurrentCell(xFrom >> 8, ey1);
                }
            }

            // The last piece ends exactly at x2, taking up any rounding left by the stepping.
            RenderHorizontalLine(ey1, xFrom, 256 - first, x2, fy2);
        }

        /// <summary>
        /// Starts an empty outline: unlinks the committed cells, clears the row heads and sets the
        /// bounds to extremes so the first cell entered sets them. The new current cell sits at
        /// 32767,32767 with no cover, so the first SetCurrentCell leaves it and AddCurrentCell
        /// skips it.
        /// </summary>
        internal void CleanPackage()
        {
            headCell.parentVariable = null;

            lastCell = headCell;

            Array.Clear(sortedRows, 0, sortedRows.Length);

            currentCell = cellPool.TestDialog(32767, 32767, 0, 0);

            currentX = 0;
            currentY = 0;

            lineHeader = Int32.MaxValue;

            generatorPosition = Int32.MaxValue;

            parentVariable = Int32.MinValue;
            timerLength = Int32.MinValue;

            sorted = false;
        }

        /// <summary>
        /// Begins a subpath at the cell holding x, y; if the outline was already sorted, the old
        /// cells are dropped first.
        /// </summary>
        internal void RegisterResource(Int32 x, Int32 y)
        {
            if (sorted)
            {
                CleanPackage();
            }

            SetCurrentCell(x >> 8, y >> 8);

            currentX = x;
            currentY = y;
        }

        /// <summary>
        /// Adds an edge from the current point, and any new edge cancels an earlier sort.
        /// </summary>
        internal void TestIcon(Int32 x, Int32 y)
        {
            RenderLine(currentX, currentY, x, y);

            currentX = x;
            currentY = y;

            sorted = false;
        }

        /// <summary>
        /// Commits the last cell, buckets every committed cell into its row and insertion-sorts
        /// each row by x through lineHeader, placing a cell before any existing one with the same
        /// x. It returns with sorted still false when nothing was committed, or when maximum y is
        /// above 0 and minimum y below 0.
        /// </summary>
        internal void RebuildOutline()
        {
            if (sorted)
            {
                return;
            }

            AddCurrentCell();
            if (headCell.parentVariable == null)
            {
                return;
            }

            if ((timerLength > 0) && (generatorPosition < 0))
            {
                return;
            }

            // Example: cells on rows 3 to 7 need 5 row slots, with slot 0 for row 3.
            Int32 rowCount = timerLength - generatorPosition + 1;

            if (sortedRows.Length < rowCount)
            {
                sortedRows = new MenuDictionary[rowCount];
            }

            {
                MenuDictionary rowCell;
                MenuDictionary previousCell;
                MenuDictionary cell = headCell.parentVariable;

                while (cell != null)
                {
                    if (sortedRows[cell.nextNames - generatorPosition] == null)
                    {
                        sortedRows[cell.nextNames - generatorPosition] = cell;
                    }
                    else
                    {
                        previousCell = null;
                        rowCell = sortedRows[cell.nextNames - generatorPosition];
                        while ((rowCell != null) && (rowCell.reasonCount < cell.reasonCount))
                        {
                            previousCell = rowCell;
                            rowCell = rowCell.lineHeader;
                        }

                        if (previousCell == null)
                        {
                            cell.lineHeader = rowCell;
                            sortedRows[cell.nextNames - generatorPosition] = cell;
                        }
                        else
                        {
                            previousCell.lineHeader = cell;
                            cell.lineHeader = rowCell;
                        }
                    }

                    cell = cell.parentVariable;
                }
            }

            sorted = true;
        }

        internal MenuDictionary HideProcess(UInt32 row)
        {
            // Returns the leftmost cell of an absolute row, or null; the row must lie between
            // generatorPosition and timerLength after a sort.
            return sortedRows[row - generatorPosition];
        }
    }

    /// <summary>
    /// Drives a ConditionOptions outline. It turns path commands into 24.8 fixed point, clips them
    /// to a box when one is set, and keeps subpath state so that open subpaths get closed; it then
    /// sweeps the sorted rows into a scanline. QuoteLine first turns a path into its stroke
    /// outline, dashed when a pattern is set, and rasterizes that outline. Per shape, call
    /// RegisterResource, then optionally TestIcon for the clip box, then feed the path, call
    /// JoinDirectory, and call NavigatePackage repeatedly.
    /// </summary>
    internal class DiskType
    {
        private EmulatorManager strokeBuffer;
        private ReferenceSettings outlineBuffer;
        private AddinSettings stroker;

        private DockingPaneType strokePipeline;

        private enum AntiAliasScale
        {
            Scale = 256,
            Mask = 255,
            Scale2 = 512,
            Mask2 = 511
        }

        private const Int32 StatusInitial = 0;
        private const Int32 StatusOpen = 1;
        private const Int32 StatusClosed = 2;

        private MivaFen.Graphics.PdfFillMode fillMode;

        /// <summary>
        /// Start of the current subpath, used by AllocateStub for the closing edge.
        /// </summary>
        private Int32 startX;
        private Int32 startY;

        /// <summary>
        /// Clip-space start and last point of the subpath, kept even when they lie outside the box
        /// so that CloneCommand can clip each new segment from the previous point.
        /// </summary>
        private Int32 clipStartX;
        private Int32 clipStartY;

        private Int32 clipLastX;
        private Int32 clipLastY;

        private Int32 lastClipFlags;

        private PathStatus status;

        private MivaFen.Rendering.Core.BoundingBox clipBox;
        private Boolean clipping;

        /// <summary>
        /// Next row NavigatePackage will produce.
        /// </summary>
        private Int32 scanY;
        internal ConditionOptions lastUri;

        internal DiskType(ConditionOptions outline)
        {
            fillMode = MivaFen.Graphics.PdfFillMode.Winding;

            startX = 0;
            startY = 0;

            status = PathStatus.Initial;

            clipping = false;

            clipBox = new MivaFen.Rendering.Core.BoundingBox();

            lastUri = outline;

            strokeBuffer = new EmulatorManager();
            outlineBuffer = new ReferenceSettings();
            stroker = new AddinSettings(strokeBuffer, outlineBuffer);
            strokePipeline = new DockingPaneType();
        }

        private enum PathStatus
        {
            Initial = 0,
            Open = 1,
            Closed = 2
        }

        internal MivaFen.Graphics.PdfFillMode CleanPackage
        {
            get { return fillMode; }
            set { fillMode = value; }
        }

        /// <summary>
        /// Resets the outline and path state; this also turns clipping off and restores Winding, so
        /// the clip box and fill mode must be set after calling it.
        /// </summary>
        internal void RegisterResource()
        {
            lastUri.CleanPackage();

            fillMode = MivaFen.Graphics.PdfFillMode.Winding;

            startX = 0;
            startY = 0;

            status = PathStatus.Initial;

            clipping = false;

            status = PathStatus.Initial;

            strokeBuffer.SelectQueue();
            outlineBuffer.SelectQueue();
        }

        internal void TestIcon(Double x1, Double y1, Double x2, Double y2)
        {
            // The clip box is stored times 256 so that it matches the 24.8 vertex coordinates.
            clipBox.X1 = (Int32)(x1 * 256);
            clipBox.Y1 = (Int32)(y1 * 256);
            clipBox.X2 = (Int32)(x2 * 256);
            clipBox.Y2 = (Int32)(y2 * 256);

            clipping = true;
        }

        /// <summary>
        /// Dispatches one vertex: commands accepted by SymbolLayout.RebuildOutline close the
        /// subpath, those accepted by IncreaseGroup start one, those accepted by SortDevice draw a
        /// line, and any other command is ignored. Coordinates become 24.8 fixed point, truncated
        /// toward zero.
        /// </summary>
        internal void RebuildOutline(Double x, Double y, Int32 command)
        {
            if (SymbolLayout.RebuildOutline(command))
            {
                ListStream();
                return;
            }

            if (SymbolLayout.IncreaseGroup(command))
            {
                HideProcess((Int32)(x * 256), (Int32)(y * 256));
                return;
            }

            if (SymbolLayout.SortDevice(command))
            {
                OpenMenuItem((Int32)(x * 256), (Int32)(y * 256));
            }
        }

        internal void HideProcess(Int32 x, Int32 y)
        {
            if (clipping)
            {
                // A sorted outline is reset here while the fill mode and clip flag are kept, since
                // RegisterResource would clear both.
                if (lastUri.SaveReference)
                {
                    MivaFen.Graphics.PdfFillMode mode = fillMode;
                    RegisterResource();
                    fillMode = mode;
                    clipping = true;
                }

                // An open subpath is closed through ListStream so that its closing edge is clipped
                // too.
                if (status == PathStatus.Open)
                {
                    ListStream();
                }

                clipLastX = clipStartX = x;
                clipLastY = clipStartY = y;

                status = PathStatus.Initial;

                lastClipFlags = PublishConnection(x, y, clipBox);

                // A start outside the box defers the move: status stays Initial, so the next
                // CloneCommand issues MoveTo at the first point it emits.
                if (lastClipFlags == 0)
                {
                    MoveTo(x, y);
                }

                return;
            }

            MoveTo(x, y);
        }

        internal void OpenMenuItem(Int32 x, Int32 y)
        {
            if (clipping)
            {
                CloneCommand(x, y);
                return;
            }

            LineTo(x, y);
        }

        /// <summary>
        /// Closes only an open subpath. With clipping, the edge back to the clip start goes through
        /// CloneCommand first, and AllocateStub then joins back to the first point actually
        /// emitted.
        /// </summary>
        internal void ListStream()
        {
            if (status != PathStatus.Open)
            {
                return;
            }

            if (clipping)
            {
                CloneCommand(clipStartX, clipStartY);
            }

            AllocateStub();
        }

        /// <summary>
        /// Turns area into alpha, where area &gt;&gt; 9 maps a fully covered pixel (cover 256
        /// shifted left by 9) to 256. The sign only shows winding direction and is dropped.
        /// Alternate folds the value in steps of 512 so that even overlaps cancel: 300 becomes 212
        /// and 512 becomes 0. Aliased output thresholds at 127, and the result is clamped to 255.
        /// </summary>
        internal Int32 DisableActivity(Int32 area, Boolean aliased)
        {
            Int32 alpha = area >> 9;

            if (alpha < 0)
            {
                alpha = -alpha;
            }

            if (fillMode == MivaFen.Graphics.PdfFillMode.Alternate)
            {
                alpha &= 511;

                if (alpha > 256)
                {
                    alpha = 512 - alpha;
                }
            }

            if (aliased)
            {
                alpha = (alpha > 127) ? 0xff : 0x00;
            }

            if (alpha > 255)
            {
                alpha = 255;
            }

            return alpha;
        }

        /// <summary>
        /// Closes the last subpath and sorts; false means there is nothing to draw. On success
        /// scanY is set to the top row so NavigatePackage starts there.
        /// </summary>
        internal Boolean JoinDirectory()
        {
            ListStream();

            lastUri.RebuildOutline();

            if (lastUri.OpenContext == null)
            {
                return false;
            }

            scanY = lastUri.generatorPosition;
            return true;
        }

        /// <summary>
        /// Fills scanline with the next row that yields any span and returns true, or returns false
        /// once past the last row; rows that yield no span are skipped within the same call.
        /// </summary>
        internal Boolean NavigatePackage(OutlineProvider scanline, Boolean aliased, Double coverScale)
        {
            Boolean hasMore = true;

            while (hasMore)
            {
                if (scanY > lastUri.timerLength)
                {
                    hasMore = false;
                    continue;
                }

                scanline.IncreaseGroup(scanY);

                MenuDictionary cell = lastUri.HideProcess((UInt32)scanY);
                Int32 cover = 0;

                Int32 scaledCover = 0;

                // Walks the row's cells from left to right while keeping a running cover sum,
                // because the cover of all cells so far decides the alpha of the solid run after
                // them.
                while (cell != null)
                {
                    Int32 x = cell.reasonCount;
                    Int32 area = cell.windowEnabled;

                    cover += cell.lastCaption;

                    // Cells sharing one x are merged by summing their area and cover.
                    while ((cell = cell.lineHeader) != null)
                    {
                        if (cell.reasonCount != x)
                        {
                            break;
                        }

                        area += cell.windowEnabled;
                        cover += cell.lastCaption;
                    }

                    Int32 alpha;

                    // A cell with area is only partly covered, so it gets its own alpha from
                    // (cover << 9) - area, and the solid run then starts one pixel to its right.
                    if (area != 0)
                    {
                        // coverScale scales only the cover, not the area.
                        scaledCover = (Int32)(cover * coverScale);
                        alpha = DisableActivity((scaledCover << 9) - area, aliased);

                        if (alpha != 0)
                        {
                            scanline.SortDevice(x, alpha);
                        }

                        x++;
                    }

                    // The gap up to the next cell is covered evenly by the running cover and
                    // becomes one span of that length.
                    if ((cell != null) && (cell.reasonCount > x))
                    {
                        scaledCover = (Int32)(cover * coverScale);
                        alpha = DisableActivity(scaledCover << 9, aliased);

                        if (alpha != 0)
                        {
                            scanline.OpenContext(x, cell.reasonCount - x, alpha);
                        }
                    }
                }

                if (scanline.ClearPlugin() != 0)
                {
                    break;
                }

                scanY++;
            }

            // SaveProject receives the row just filled, and scanY moves on so the next call
            // continues with the row after it.
            if (hasMore)
            {
                scanline.SaveProject(scanY);
                scanY++;
            }

            return hasMore;
        }

        /// <summary>
        /// Feeds all vertices of the path chosen by pathId, untransformed, until
        /// SymbolLayout.SaveProject accepts a command as the end.
        /// </summary>
        internal void IncreaseDialog(CommandLayout path, Int32 pathId = 0)
        {
            Double x = 0;
            Double y = 0;

            path.UnregisterMethod(pathId);

            Int32 command;

            while (!SymbolLayout.SaveProject(command = path.SaveReference(ref x, ref y)))
            {
                RebuildOutline(x, y, command);
            }
        }

        /// <summary>
        /// Same loop over a DockingPaneType, transforming each point by matrix before it becomes
        /// fixed point.
        /// </summary>
        internal void DisconnectBitmap(DockingPaneType source, MivaFen.Graphics.PdfMatrix matrix)
        {
            Double x = 0;
            Double y = 0;

            source.UnregisterMethod(0);

            Int32 command;

            while (!SymbolLayout.SaveProject(command = source.SaveReference(ref x, ref y)))
            {
                matrix.TransformPoint(ref x, ref y);

                RebuildOutline(x, y, command);
            }
        }

        /// <summary>
        /// Any open subpath is closed first, so every subpath ends closed.
        /// </summary>
        private void MoveTo(Int32 x, Int32 y)
        {
            if (status == PathStatus.Open)
            {
                AllocateStub();
            }

            lastUri.RegisterResource(x, y);

            startX = x;
            startY = y;

            status = PathStatus.Open;
        }

        /// <summary>
        /// A line before any move is dropped; after a close, a line continues from the outline's
        /// current point and reopens the subpath.
        /// </summary>
        private void LineTo(Int32 x, Int32 y)
        {
            if (status != PathStatus.Initial)
            {
                lastUri.TestIcon(x, y);
                status = PathStatus.Open;
            }
        }

        internal void AllocateStub()
        {
            if (status == PathStatus.Open)
            {
                lastUri.TestIcon(startX, startY);
                status = PathStatus.Closed;
            }
        }

        /// <summary>
        /// Clips the segment from the last clip-space point to x, y. Equal region flags of 0 mean
        /// both ends are inside, giving a plain move or line; equal nonzero flags mean both ends
        /// lie in the same outside region, and nothing is emitted.
        /// </summary>
        internal void CloneCommand(Int32 x, Int32 y)
        {
            Int32 clipFlags = PublishConnection(x, y, clipBox);

            if (lastClipFlags == clipFlags)
            {
                if (clipFlags == 0)
                {
                    if (status == PathStatus.Initial)
                    {
                        MoveTo(x, y);
                    }
                    else
                    {
                        LineTo(x, y);
                    }
                }
            }
            else
            {
                Int32[] xs = new Int32[4];
                Int32[] ys = new Int32[4];

                // With different flags, up to 4 points along the box are emitted in order, and the
                // first becomes a MoveTo if no subpath is open yet.
                Int32 count = ViewDevice(clipLastX, clipLastY, x, y, clipBox, xs, ys);

                Int32 index = 0;

                while (count-- > 0)
                {
                    if (status == PathStatus.Initial)
                    {
                        MoveTo(xs[index], ys[index]);
                    }
                    else
                    {
                        LineTo(xs[index], ys[index]);
                    }

                    index++;
                }
            }

            // The raw point is remembered rather than a clipped one, so the next segment is
            // clipped from its true start.
            lastClipFlags = clipFlags;

            clipLastX = x;
            clipLastY = y;
        }

        /// <summary>
        /// Region bits: 1 when x is greater than X2, 2 when y is greater than Y2, 4 when x is less
        /// than X1 and 8 when y is less than Y1. Example: x less than X1 with y less than Y1 gives
        /// 12, and a point inside gives 0.
        /// </summary>
        internal Int32 PublishConnection(Int32 x, Int32 y, MivaFen.Rendering.Core.BoundingBox box)
        {
            Int32 left = x < box.X1 ? 1 : 0;
            Int32 top = y < box.Y1 ? 1 : 0;
            Int32 right = x > box.X2 ? 1 : 0;
            Int32 bottom = y > box.Y2 ? 1 : 0;

            return right | (bottom << 1) | (left << 2) | (top << 3);
        }

        /// <summary>
        /// Clips a segment against box using a parameter t that runs from 0 at the start to 1 at
        /// the end, writes up to 4 points into xs and ys, and returns their count. Where the
        /// segment passes outside a corner, that box corner is emitted instead, so a clipped
        /// polygon stays closed along the box edges.
        /// </summary>
        internal Int32 ViewDevice(Int32 x1, Int32 y1, Int32 x2, Int32 y2, MivaFen.Rendering.Core.BoundingBox box, Int32[] xs, Int32[] ys)
        {
            Int32 index = 0;
            Double dx = x2 - x1;
            Double dy = y2 - y1;

            Int32 count = 0;

            if (dx == 0)
            {
                // A zero dx or dy is replaced by a tiny signed value so that the t divisions give
                // huge values instead of dividing by zero; the sign depends on which side of X1 or
                // Y1 the start lies.
                dx = x1 > box.X1 ? -0.000000000000000000000000000001f : 0.000000000000000000000000000001f;
            }

            Single xIn;
            Single xOut;

            // xIn is the box side the segment enters through in x and xOut the side it leaves
            // through, which depends on the direction of travel.
            if (dx > 0)
            {
                xIn = box.X1;
                xOut = box.X2;
            }
            else
            {
                xIn = box.X2;
                xOut = box.X1;
            }

            Double tInX = (xIn - x1) / dx;

            if (dy == 0)
            {
                dy = y1 > box.Y1 ? -0.000000000000000000000000000001f : 0.000000000000000000000000000001f;
            }

            Double yIn;
            Double yOut;

            if (dy > 0)
            {
                yIn = box.Y1;
                yOut = box.Y2;
            }
            else
            {
                yIn = box.Y2;
                yOut = box.Y1;
            }

            Double tInY = (yIn - y1) / dy;
            Double tIn1;
            Double tIn2;

            if (tInX < tInY)
            {
                tIn1 = tInX;
                tIn2 = tInY;
            }
            else
            {
                tIn1 = tInY;
                tIn2 = tInX;
            }

            // tIn1 is the earlier and tIn2 the later of the two entry parameters; the segment is
            // inside the box only between tIn2 and the earlier exit tOut1.
            if (tIn1 <= 1)
            {
                // Entering the first slab after the start emits the corner where both entry sides
                // meet.
                if (tIn1 > 0)
                {
                    xs[index] = (Int32)xIn;
                    ys[index] = (Int32)yIn;

                    index++;
                    count++;
                }

                if (tIn2 <= 1)
                {
                    Double tOutX = (xOut - x1) / dx;
                    Double tOutY = (yOut - y1) / dy;
                    Double tOut1 = (tOutX < tOutY) ? tOutX : tOutY;

                    if ((tIn2 > 0) || (tOut1 > 0))
                    {
                        // tIn2 <= tOut1 means the segment really passes through the box, so it
                        // emits the entry point if that lies after the start, and then the exit
                        // point, or the end point itself when the segment ends inside.
                        if (tIn2 <= tOut1)
                        {
                            if (tIn2 > 0)
                            {
                                if (tInX > tInY)
                                {
                                    xs[index] = (Int32)(xIn + 0.5);
                                    ys[index] = (Int32)(y1 + (dy * tInX) + 0.5);
                                }
                                else
                                {
                                    xs[index] = (Int32)(x1 + (dx * tInY) + 0.5);
                                    ys[index] = (Int32)(yIn + 0.5);
                                }

                                index++;
                                count++;
                            }

                            if (tOut1 < 1)
                            {
                                if (tOutX < tOutY)
                                {
                                    xs[index] = (Int32)(xOut + 0.5);
                                    ys[index] = (Int32)(y1 + (dy * tOutX) + 0.5);
                                }
                                else
                                {
                                    xs[index] = (Int32)(x1 + (dx * tOutY) + 0.5);
                                    ys[index] = (Int32)(yOut + 0.5);
                                }
                            }
                            else
                            {
                                xs[index] = x2;
                                ys[index] = y2;
                            }

                            index++;
                            count++;
                        }
                        else
                        {
                            // Otherwise the segment misses the box between the slabs, and the
                            // corner of the later entry side and the other exit side is emitted.
                            if (tInX > tInY)
                            {
                                xs[index] = (Int32)(xIn + 0.5);
                                ys[index] = (Int32)(yOut + 0.5);
                            }
                            else
                            {
                                xs[index] = (Int32)(xOut + 0.5);
                                ys[index] = (Int32)(yIn + 0.5);
                            }

                            index++;
                            count++;
                        }
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Rasterizes the stroke outline of path: the stroker builds it in path space, and
        /// DisconnectBitmap then transforms it and feeds it in. The width is first raised to one
        /// device unit when it would be under 0.3 device units, and cut to 70% for thinLines when
        /// it is at least 1.
        /// </summary>
        internal Double QuoteLine(CommandLayout path, MivaFen.Rendering.Core.StrokeContext stroke, MivaFen.Graphics.PdfMatrix matrix, Double dashScale = 1, Boolean lineHeader = false, Boolean thinLines = false)
        {
            Double scale = PathDictionary.EnableMenu(matrix);

            Double width = stroke.LineWidth;

            // Example: width 0.1 at scale 2 is 0.2 device units, so width becomes 0.5, exactly one
            // device unit.
            if ((width * scale) < 0.3)
            {
                width = 1.0 / scale;
            }

            if ((width >= 1.0) && thinLines)
            {
                width *= 0.7;
            }

            if ((stroke.DashPattern == null) || (stroke.DashPattern.Length == 0))
            {
                stroker.OpenVector();

                stroker.CleanNetwork = stroke.LineJoin;
                stroker.CheckAssistant = stroke.LineCap;
                stroker.ViewDevice = (Single)stroke.MiterLimit;
                stroker.PublishConnection = (Single)width;

                // Without dashes, the path goes straight into the stroker.
                strokePipeline.SortDevice(path, stroker);

                DisconnectBitmap(strokePipeline, matrix);
            }
            else
            {
                TemplateDesigner dasher = new TemplateDesigner();
                Double[] dashes = stroke.DashPattern;

                // An odd-length dash array is repeated once so that every dash has a gap: [3]
                // becomes [3, 3] and [2, 1, 4] becomes [2, 1, 4, 2, 1, 4].
                if ((dashes.Length % 2) == 1)
                {
                    Double[] doubled = new Double[dashes.Length * 2];

                    Array.Copy(dashes, 0, doubled, 0, dashes.Length);
                    Array.Copy(dashes, 0, doubled, dashes.Length, dashes.Length);

                    dashes = doubled;
                }

                for (Int32 i = 0; i < dashes.Length; i += 2)
                {
                    Double dash = dashes[i];

                    // A dash of near-zero length becomes 0.1 and a negative gap becomes 0, before
                    // both are scaled by dashScale.
                    if (dash <= 0.000001f)
                    {
                        dash = 0.1f;
                    }

                    Double gap = dashes[i + 1];

                    if (gap < 0)
                    {
                        gap = 0;
                    }

                    dasher.FindPage(dash * dashScale, gap * dashScale);
                }

                dasher.FreeImage(stroke.DashPhase * dashScale);

                stroker.OpenVector();

                stroker.CleanNetwork = stroke.LineJoin;
                stroker.CheckAssistant = stroke.LineCap;
                stroker.ViewDevice = (Single)stroke.MiterLimit;
                stroker.PublishConnection = (Single)width;

                DockingPaneType dashedPath = new DockingPaneType();

                // The path is dashed first, and each dash is then stroked.
                dashedPath.SortDevice(path, dasher);
                strokePipeline.SortDevice(dashedPath, stroker);

                DisconnectBitmap(strokePipeline, matrix);
            }

            // Returns 2.5 only when the requested width is under 0.1, the final device width is
            // under 0.75 and thinLines is off; otherwise it returns 1.
            Double result = ((stroke.LineWidth < 0.1) && ((width * scale) < 0.75)) && !thinLines ? 2.5 : 1;
            return result;
        }
    }
}
