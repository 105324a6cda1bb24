/*
 * Breaks a polygon outline into per-pixel cells, using fixed-point coordinates with 8 fractional
 * bits: >> 8 gives the pixel and & 255 gives the position inside it. DetachTemplate starts a
 * contour, and UpdateIcon draws a line from the last point. FindQueue splits that line by rows and
 * EnableXmlFile splits each row piece by columns, adding a y delta and an x-weighted product to
 * the current cell. Cells come from the shared AssemblyConverter pool and join a list headed by
 * wrapperEnabled once they hold nonzero values. DeleteXmlFile then buckets that list into per-row
 * chains sorted by x, which HideReference returns.
 */
namespace MivaFen.Render.Xamarin.iOS;

internal class TextFileScope
{
    /// <summary>
    /// Current cell that line pieces add into.
    /// </summary>
    private ConfigEventArgs keywordsAvailable;

    private AssemblyConverter lastUserData;

    private int namesCount;

    private int handlerCollection;

    internal int propStoreHeader;

    internal int parentData;

    internal int filterID;

    internal int nodeHeader;

    private bool nextWrapper;

    /// <summary>
    /// Tail of the finished-cell list, kept so that appending needs no walk.
    /// </summary>
    private ConfigEventArgs outputInitialized;

    private ConfigEventArgs wrapperEnabled;

    /// <summary>
    /// Row table built by DeleteXmlFile, indexed by cell y minus parentData.
    /// </summary>
    private ConfigEventArgs[] generator;

    internal TextFileScope(AssemblyConverter keywordsAvailable)
    {
        wrapperEnabled = new ConfigEventArgs(32767, 32767, 0, 0);
        lastUserData = keywordsAvailable;
        generator = new ConfigEventArgs[0];
        DisposeTextFile();
    }

    internal bool PublishBitmap
    {
        get
        {
            return nextWrapper;
        }
    }

    internal bool SortDevice
    {
        get
        {
            // True once any cell has been entered, since DisposeTextFile sets the minimum x to
            // int.MaxValue and ClearTextFile lowers it.
            return !(propStoreHeader == int.MaxValue);
        }
    }

    internal ConfigEventArgs FormatBookmark
    {
        get
        {
            return wrapperEnabled.filterID;
        }
    }

    private void ClearTextFile(int keywordsAvailable, int lastUserData)
    {

        // The same cell keeps accumulating. A new cell flushes the old one, takes a zeroed node
        // from the pool, and widens the bounds: propStoreHeader and filterID for x, parentData and
        // nodeHeader for y.
        if (this.keywordsAvailable.keywordsAvailable != keywordsAvailable || this.keywordsAvailable.lastUserData != lastUserData)
        {
            DeployIcon();
            this.keywordsAvailable = this.lastUserData.ReduceDialog(keywordsAvailable, lastUserData, 0, 0);
            if (keywordsAvailable < propStoreHeader)
            {
                propStoreHeader = keywordsAvailable;
            }
            if (keywordsAvailable > filterID)
            {
                filterID = keywordsAvailable;
            }
            if (lastUserData < parentData)
            {
                parentData = lastUserData;
            }
            if (lastUserData > nodeHeader)
            {
                nodeHeader = lastUserData;
            }
        }
    }

    private void DeployIcon()
    {
        // Comparing with the tail keeps a cell from being appended twice, and a cell whose two
        // values are both zero is never appended.
        if (keywordsAvailable != outputInitialized && (keywordsAvailable.handlerCollection != 0 || keywordsAvailable.namesCount != 0))
        {
            outputInitialized.filterID = keywordsAvailable;
            outputInitialized = keywordsAvailable;
        }
    }

    private void EnableXmlFile(int keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, int propStoreHeader)
    {

        // ex is the pixel column and fx the subpixel position in it; namesCount and
        // propStoreHeader are the y fractions within row keywordsAvailable.
        int ex1 = lastUserData >> 8;
        int ex2 = handlerCollection >> 8;

        int fx1 = lastUserData & 255;
        int fx2 = handlerCollection & 255;
        // A flat piece adds nothing and only moves to the end cell.
        if (namesCount == propStoreHeader)
        {

            ClearTextFile(ex2, keywordsAvailable);
            return;
        }
        int delta;
        // The whole piece lies in one cell, e.g. fx1 = 64, fx2 = 192 and delta = 128 give the
        // product (64 + 192) * 128 = 32768.
        if (ex1 == ex2)
        {

            delta = propStoreHeader - namesCount;
            this.keywordsAvailable.FreeDomain(delta, (fx1 + fx2) * delta);
            return;
        }

        // p is the y change up to the first cell's boundary, scaled by dx; going left uses fx1 and
        // the boundary at 0 instead.
        int p = (256 - fx1) * (propStoreHeader - namesCount);
        int first = 256;
        int dx;
        int incr = 1;

        dx = handlerCollection - lastUserData;
        if (dx < 0)
        {

            p = fx1 * (propStoreHeader - namesCount);
            first = 0;
            incr = -1;
            dx = -dx;
        }
        delta = p / dx;

        int ystep;
        int mod = p % dx;
        // C# division truncates toward zero, so a negative remainder is brought back into [0, dx)
        // and delta lowered by one, giving floor division.
        if (mod < 0)
        {

            delta--;
            mod += dx;
        }
        this.keywordsAvailable.FreeDomain(delta, (fx1 + first) * delta);
        ex1 += incr;
        ClearTextFile(ex1, keywordsAvailable);

        namesCount += delta;

        if (ex1 != ex2)
        {

            // Each full column spans 256 units of x, so ystep plus remainder rem gives the y
            // change per column, and mod carries the error so the per-column deltas sum exactly.
            p = 256 * (propStoreHeader - namesCount + delta);
            ystep = p / dx;

            int rem = p % dx;
            if (rem < 0)
            {

                ystep--;
                rem += dx;
            }
            mod -= dx;
            while (ex1 != ex2)
            {
                delta = ystep;

                mod += rem;
                if (mod >= 0)
                {
                    mod -= dx;
                    delta++;
                }
                this.keywordsAvailable.FreeDomain(delta, 256 * delta);
                namesCount += delta;
                ex1 += incr;
                ClearTextFile(ex1, keywordsAvailable);
            }
        }
        // The last cell receives whatever y change is left, so the deltas of all cells add up to
        // propStoreHeader minus the original namesCount.
        delta = propStoreHeader - namesCount;

        this.keywordsAvailable.FreeDomain(delta, (fx2 + 256 - first) * delta);
    }

    private void FindQueue(int keywordsAvailable, int lastUserData, int namesCount, int handlerCollection)
    {

        // Lines wider than this are split at their midpoint and drawn as two halves, which keeps
        // products such as 256 * dx within int range.
        int dxLimit = 4194304;
        int dx = namesCount - keywordsAvailable;
        int dy;
        int ey1;
        int ey2;
        int fy1;
        int fy2;
        int xFrom;
        int p;
        int rem;
        int mod;
        int xTo;
        int lift;
        int delta;
        int first;
        int incr;
        if (dx >= dxLimit || dx <= -dxLimit)
        {

            int cx = keywordsAvailable + namesCount >> 1;
            int cy = lastUserData + handlerCollection >> 1;
            FindQueue(keywordsAvailable, lastUserData, cx, cy);
            FindQueue(cx, cy, namesCount, handlerCollection);
            return;
        }

        dy = handlerCollection - lastUserData;
        ey1 = lastUserData >> 8;
        ey2 = handlerCollection >> 8;
        fy1 = lastUserData & 255;
        fy2 = handlerCollection & 255;
        // The whole line lies in one row, so it is handled as a single horizontal piece.
        if (ey1 == ey2)
        {

            EnableXmlFile(ey1, keywordsAvailable, fy1, namesCount, fy2);
            return;
        }

        incr = 1;
        // Vertical line: x is fixed, so every row gets the same doubled fraction twoFx, and each
        // full row's delta is first + first - 256, i.e. 256 going down and -256 going up.
        if (dx == 0)
        {

            int ex = keywordsAvailable >> 8;

            int twoFx = (keywordsAvailable - (ex << 8)) << 1;
            first = 256;
            if (dy < 0)
            {

                first = 0;
                incr = -1;
            }
            xFrom = keywordsAvailable;
            delta = first - fy1;
            this.keywordsAvailable.FreeDomain(delta, twoFx * delta);
            ey1 += incr;
            ClearTextFile(ex, ey1);

            delta = first + first - 256;

            int area = twoFx * delta;
            while (ey1 != ey2)
            {
                this.keywordsAvailable.DisableTemplate(delta, area);
                ey1 += incr;
                ClearTextFile(ex, ey1);
            }
            delta = fy2 - 256 + first;

            this.keywordsAvailable.FreeDomain(delta, twoFx * delta);
            return;
        }

        // Otherwise the x where the line leaves the first row is found by floor division, and each
        // later row moves x by lift plus a carried remainder.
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
        xFrom = keywordsAvailable + delta;
        EnableXmlFile(ey1, keywordsAvailable, fy1, xFrom, first);
        ey1 += incr;
        ClearTextFile(xFrom >> 8, ey1);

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
                EnableXmlFile(ey1, xFrom, 256 - first, xTo, first);
                xFrom = xTo;
                ey1 += incr;
                ClearTextFile(xFrom >> 8, ey1);
            }
        }
        // The last row runs from the final crossing x to the endpoint.
        EnableXmlFile(ey1, xFrom, 256 - first, namesCount, fy2);
    }

    internal void DisposeTextFile()
    {
        // Resets the list to the sentinel, zeroes the row table and the bounds, and takes a fresh
        // current cell at (32767, 32767) from the pool; the pool itself is not rewound here.
        wrapperEnabled.filterID = null;

        outputInitialized = wrapperEnabled;
        System.Array.Clear(generator, 0, generator.Length);
        keywordsAvailable = lastUserData.ReduceDialog(32767, 32767, 0, 0);
        namesCount = 0;
        handlerCollection = 0;
        propStoreHeader = int.MaxValue;
        parentData = int.MaxValue;
        filterID = int.MinValue;
        nodeHeader = int.MinValue;
        nextWrapper = false;
    }

    internal void DetachTemplate(int keywordsAvailable, int lastUserData)
    {

        if (nextWrapper)
        {
            DisposeTextFile();
        }
        // Enters the cell that holds the start point and stores the point as the start for
        // UpdateIcon.
        ClearTextFile(keywordsAvailable >> 8, lastUserData >> 8);
        namesCount = keywordsAvailable;
        handlerCollection = lastUserData;
    }

    internal void UpdateIcon(int keywordsAvailable, int lastUserData)
    {
        FindQueue(namesCount, handlerCollection, keywordsAvailable, lastUserData);
        namesCount = keywordsAvailable;
        handlerCollection = lastUserData;
        nextWrapper = false;
    }

    internal void DeleteXmlFile()
    {
        if (nextWrapper)
        {
            return;
        }
        // The current cell is flushed first so it is in the list before bucketing.
        DeployIcon();
        if (wrapperEnabled.filterID == null)
        {
            return;
        }
        // The row table grows only when needed and is cleared every time, because chains left from
        // an earlier sort would otherwise remain.
        int rowCount = nodeHeader - parentData + 1;
        if (generator.Length < rowCount)
        {
            generator = new ConfigEventArgs[rowCount];
        }
        System.Array.Clear(generator, 0, generator.Length);
        ConfigEventArgs next = wrapperEnabled.filterID;
        while (next != null)
        {

            if (generator[next.lastUserData - parentData] == null)
            {

                next.propStoreHeader = null;
                generator[next.lastUserData - parentData] = next;
            }
            else
            {
                ConfigEventArgs previous = null;
                ConfigEventArgs current = generator[next.lastUserData - parentData];
                // Cells go in by ascending x; a cell whose x equals an existing one's is placed
                // before it, since the walk stops at the first x that is not less.
                while (current != null && current.keywordsAvailable < next.keywordsAvailable)
                {
                    previous = current;
                    current = current.propStoreHeader;
                }

                if (previous == null)
                {

                    next.propStoreHeader = current;
                    generator[next.lastUserData - parentData] = next;
                }
                else
                {

                    previous.propStoreHeader = next;
                    next.propStoreHeader = current;
                }
            }
            next = next.filterID;
        }
        nextWrapper = true;
    }

    internal ConfigEventArgs HideReference(uint keywordsAvailable)
    {
        // Valid only after DeleteXmlFile, and y must lie between parentData and nodeHeader.
        return generator[(int)(keywordsAvailable - parentData)];
    }
}
