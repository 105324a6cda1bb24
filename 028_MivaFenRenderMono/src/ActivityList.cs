/*
 * Builds a flat list of entries by walking a graphic path's operators. Each entry is a coordinate
 * pair plus an int command. Point operators append one entry each. Curve operators build a
 * NetworkEditor and InsertContext appends every vertex it emits. Entries are created through the
 * SymbolSite given to the constructor and kept in filterHeader in order. Callers read them back
 * through the CloneVector override, which advances a cursor that ExtractAssembly positions.
 * ExtractPath empties the list and replaces the value handed to each NetworkEditor, but leaves
 * that cursor where it was.
 */
namespace MivaFen.Render.Mono
{
    internal class ActivityList : TextFileDesigner
    {
        /// <summary>
        /// Creates every stored entry; see CopyPartition.
        /// </summary>
        private SymbolSite urlCount;
        /// <summary>
        /// Passed unchanged as the ninth argument of every NetworkEditor built here; set by the
        /// constructor and by ExtractPath.
        /// </summary>
        private double outputMap;
        /// <summary>
        /// Entries in the order they were appended; each holds x in windowCount, y in sessionCache
        /// and the command in idHeader.
        /// </summary>
        internal System.Collections.Generic.List<ComponentCollection> filterHeader = new System.Collections.Generic.List<ComponentCollection>();
        /// <summary>
        /// Read cursor for the CloneVector override; it only moves forward there and is
        /// repositioned only through ExtractAssembly.
        /// </summary>
        private int userDataCollection;

        internal ActivityList(double idHeader, SymbolSite windowCount)
        {
            this.outputMap = idHeader;
            this.urlCount = windowCount;
        }

        /// <summary>
        /// Copies the coordinates of the entry at the given index into the two ref arguments and
        /// returns its command; an index outside the list throws from the list indexer.
        /// </summary>
        private int CloneVector(int idHeader, ref double windowCount, ref double sessionCache)
        {
            windowCount = filterHeader[idHeader].windowCount;
            sessionCache = filterHeader[idHeader].sessionCache;

            return filterHeader[idHeader].idHeader;
        }

        private int OrderActivity(int idHeader)
        {
            return filterHeader[idHeader].idHeader;
        }

        /// <summary>
        /// Keeps only the 128 bit of the stored command, the bit LineFactory.handlerPosition names
        /// and every LineFactory test strips before testing.
        /// </summary>
        private int SortPath(int idHeader)
        {
            return filterHeader[idHeader].idHeader & 128;
        }

        /// <summary>
        /// The read cursor is not reset here: if it stood at 5 and the list is rebuilt with 10
        /// entries, the next CloneVector read returns entry 5 unless ExtractAssembly repositions it
        /// first.
        /// </summary>
        internal void ExtractPath(double idHeader)
        {
            filterHeader.Clear();
            outputMap = idHeader;
        }

        /// <summary>
        /// Once the cursor reaches the count it returns 0, the command LineFactory.ExtractPath
        /// treats as the end, and leaves the refs untouched; otherwise it returns the entry at the
        /// cursor and then advances the cursor by one.
        /// </summary>
        internal override int CloneVector(ref double idHeader, ref double windowCount)
        {
            if (this.userDataCollection >= filterHeader.Count)
            {
                return 0;
            }

            return this.CloneVector(this.userDataCollection++, ref idHeader, ref windowCount);
        }

        /// <summary>
        /// Reads the next-to-last entry; with fewer than two entries the refs are left untouched
        /// and 0 is returned.
        /// </summary>
        internal int IncreaseConnection(ref double idHeader, ref double windowCount)
        {
            if (filterHeader.Count > 1)
            {
                return this.CloneVector(filterHeader.Count - 2, ref idHeader, ref windowCount);
            }

            return 0;
        }

        /// <summary>
        /// Reads the last entry, or returns 0 without touching the refs when the list is empty.
        /// </summary>
        internal int RebuildEmulator(ref double idHeader, ref double windowCount)
        {
            if (filterHeader.Count > 0)
            {
                return this.CloneVector(filterHeader.Count - 1, ref idHeader, ref windowCount);
            }

            return 0;
        }

        /// <summary>
        /// Appends a new entry with the given coordinates and command, obtained from the
        /// SymbolSite.
        /// </summary>
        internal void CopyPartition(double idHeader, double windowCount, int sessionCache)
        {
            filterHeader.Add(this.urlCount.DisablePage(idHeader, windowCount, sessionCache));
        }

        internal void DetachDirectory(double idHeader, double windowCount)
        {
            // Command 1, LineFactory.windowCount.
            this.CopyPartition(idHeader, windowCount, LineFactory.windowCount);
        }

        internal void LoadBookmark(double idHeader, double windowCount)
        {
            // Command 2, LineFactory.sessionCache.
            this.CopyPartition(idHeader, windowCount, LineFactory.sessionCache);
        }

        /// <summary>
        /// No range check here; CloneVector returns 0 for any index at or past the count.
        /// </summary>
        internal override void ExtractAssembly(int idHeader)
        {
            this.userDataCollection = idHeader;
        }

        /// <summary>
        /// Drains a NetworkEditor into the list. PublishOptions is called on it first.
        /// ExtractAssembly is then called repeatedly, each call filling a point and extra flag
        /// bits. This stops at the first command whose value without the 128 bit is 0, and that
        /// command is not stored.
        /// </summary>
        private void InsertContext(NetworkEditor idHeader, int windowCount = 0, bool sessionCache = true)
        {
            double pointX = 0.0, pointY = 0.0;
            int command;
            int flags = 0;

            idHeader.PublishOptions();

            while (!LineFactory.ExtractPath((command = idHeader.ExtractAssembly(ref pointX, ref pointY, ref flags))))
            {
                // When joining is requested and the list already has entries, a command 1 from the
                // editor is stored as command 2, so the curve's first vertex continues what is
                // already listed; with an empty list it stays 1. Example: one entry present,
                // editor yields 1 with flags 0x10, stored command becomes 0x12.
                if (LineFactory.IncreaseConnection(command) && sessionCache)
                {
                    if (filterHeader.Count > 0)
                    {
                        command = LineFactory.sessionCache | flags;
                    }
                }

                this.CopyPartition(pointX, pointY, command | flags);
            }
        }

        /// <summary>
        /// Appends one entry with command 0x4f at (0,0), the value LineFactory.DisableBuilder
        /// recognizes, only when the last command, ignoring the 128 bit, lies in 1..14. Because
        /// 0x4f itself falls outside that range, a second call right after the first adds nothing;
        /// an empty list stays empty.
        /// </summary>
        internal void DisableBuilder()
        {
            if (filterHeader.Count > 0)
            {
                if (LineFactory.OrderActivity(this.OrderActivity(filterHeader.Count - 1)))
                {
                    this.CopyPartition(0.0, 0.0, 0x4f);
                }
            }
        }

        /// <summary>
        /// Walks Operators from OperatorsStart for OperatorsCount entries, reading Points from
        /// PointsStart. The point index advances by 2 for operators 0 and 1, 6 for 2, 4 for 3 and
        /// 4, and 0 for 5. Every point goes through windowCount.TransformPoint before use. A true
        /// sessionCache calls DisableBuilder once more after the walk.
        /// </summary>
        internal void PublishBitmap(MivaFen.Rendering.Core.GraphicPath idHeader, MivaFen.Graphics.PdfMatrix windowCount, bool sessionCache, ImageContext rootGenerator)
        {
            // x and y hold the last end point, already transformed, and become the start of the
            // next curve; they are (0,0) if a curve comes before any point.
            double x = 0.0;
            double y = 0.0;
            int pointsStart = idHeader.PointsStart;
            int operatorsStart = idHeader.OperatorsStart;
            double control1X;
            double control1Y;
            double control2X;
            double control2Y;
            double endX;
            double endY;

            while (operatorsStart < idHeader.OperatorsStart + idHeader.OperatorsCount)
            {
                switch (idHeader.Operators[operatorsStart])
                {
                    case 0:
                        x = idHeader.Points[pointsStart++];
                        y = idHeader.Points[pointsStart++];
                        windowCount.TransformPoint(ref x, ref y);
                        this.DetachDirectory(x, y);
                        break;

                    case 1:
                        x = idHeader.Points[pointsStart++];
                        y = idHeader.Points[pointsStart++];
                        windowCount.TransformPoint(ref x, ref y);
                        this.LoadBookmark(x, y);
                        break;

                    case 2:
                        control1X = idHeader.Points[pointsStart++];
                        control1Y = idHeader.Points[pointsStart++];
                        control2X = idHeader.Points[pointsStart++];
                        control2Y = idHeader.Points[pointsStart++];
                        endX = idHeader.Points[pointsStart++];
                        endY = idHeader.Points[pointsStart++];
                        windowCount.TransformPoint(ref control1X, ref control1Y);
                        windowCount.TransformPoint(ref control2X, ref control2Y);
                        windowCount.TransformPoint(ref endX, ref endY);
                        // The curve runs from the current point through both control points to the
                        // end point, all in transformed space.
                        NetworkEditor curve = new NetworkEditor(x, y, control1X, control1Y, control2X, control2Y, endX, endY, this.outputMap, rootGenerator);
                        this.InsertContext(curve, 0, true);
                        x = endX;
                        y = endY;
                        break;

                    case 3:
                        control2X = idHeader.Points[pointsStart++];
                        control2Y = idHeader.Points[pointsStart++];
                        endX = idHeader.Points[pointsStart++];
                        endY = idHeader.Points[pointsStart++];
                        windowCount.TransformPoint(ref control2X, ref control2Y);
                        windowCount.TransformPoint(ref endX, ref endY);
                        // Operator 3 carries only the second control point, so the current point
                        // is repeated as the first control point.
                        NetworkEditor startCurve = new NetworkEditor(x, y, x, y, control2X, control2Y, endX, endY, this.outputMap, rootGenerator);
                        this.InsertContext(startCurve, 0, true);
                        x = endX;
                        y = endY;
                        break;

                    case 4:
                        control1X = idHeader.Points[pointsStart++];
                        control1Y = idHeader.Points[pointsStart++];
                        endX = idHeader.Points[pointsStart++];
                        endY = idHeader.Points[pointsStart++];
                        windowCount.TransformPoint(ref control1X, ref control1Y);
                        windowCount.TransformPoint(ref endX, ref endY);
                        // Operator 4 carries only one control point, so the end point is repeated
                        // as the second control point.
                        NetworkEditor endCurve = new NetworkEditor(x, y, control1X, control1Y, endX, endY, endX, endY, this.outputMap, rootGenerator);
                        this.InsertContext(endCurve, 0, true);
                        x = endX;
                        y = endY;
                        break;

                    case 5:
                        // Operator 5 consumes no points and leaves x and y unchanged.
                        this.DisableBuilder();
                        break;
                }
                operatorsStart++;
            }

            if (sessionCache)
            {
                this.DisableBuilder();
            }
        }

        /// <summary>
        /// Same walk as PublishBitmap but stores the path's coordinates untransformed. Here
        /// windowCount is the flag for the final DisableBuilder call, and sessionCache is the
        /// context handed to each NetworkEditor.
        /// </summary>
        internal void ChangeQueue(MivaFen.Rendering.Core.GraphicPath idHeader, bool windowCount, ImageContext sessionCache)
        {
            double x = 0.0;
            double y = 0.0;
            int pointsStart = idHeader.PointsStart;
            int operatorsStart = idHeader.OperatorsStart;
            double control1X;
            double control1Y;
            double control2X;
            double control2Y;
            double endX;
            double endY;

            while (operatorsStart < idHeader.OperatorsStart + idHeader.OperatorsCount)
            {
                switch (idHeader.Operators[operatorsStart])
                {
                    case 0:
                        x = idHeader.Points[pointsStart++];
                        y = idHeader.Points[pointsStart++];
                        this.DetachDirectory(x, y);
                        break;

                    case 1:
                        x = idHeader.Points[pointsStart++];
                        y = idHeader.Points[pointsStart++];
                        this.LoadBookmark(x, y);
                        break;

                    case 2:
                        control1X = idHeader.Points[pointsStart++];
                        control1Y = idHeader.Points[pointsStart++];
                        control2X = idHeader.Points[pointsStart++];
                        control2Y = idHeader.Points[pointsStart++];
                        endX = idHeader.Points[pointsStart++];
                        endY = idHeader.Points[pointsStart++];
                        NetworkEditor curve = new NetworkEditor(x, y, control1X, control1Y, control2X, control2Y, endX, endY, this.outputMap, sessionCache);
                        this.InsertContext(curve, 0, true);
                        x = endX;
                        y = endY;
                        break;

                    case 3:
                        control2X = idHeader.Points[pointsStart++];
                        control2Y = idHeader.Points[pointsStart++];
                        endX = idHeader.Points[pointsStart++];
                        endY = idHeader.Points[pointsStart++];
                        NetworkEditor startCurve = new NetworkEditor(x, y, x, y, control2X, control2Y, endX, endY, this.outputMap, sessionCache);
                        this.InsertContext(startCurve, 0, true);
                        x = endX;
                        y = endY;
                        break;

                    case 4:
                        control1X = idHeader.Points[pointsStart++];
                        control1Y = idHeader.Points[pointsStart++];
                        endX = idHeader.Points[pointsStart++];
                        endY = idHeader.Points[pointsStart++];
                        NetworkEditor endCurve = new NetworkEditor(x, y, control1X, control1Y, endX, endY, endX, endY, this.outputMap, sessionCache);
                        this.InsertContext(endCurve, 0, true);
                        x = endX;
                        y = endY;
                        break;

                    case 5:
                        this.DisableBuilder();
                        break;
                }
                operatorsStart++;
            }

            if (windowCount)
            {
                this.DisableBuilder();
            }
        }
    }
}
