/*
 * Writes pixels into rendering surfaces as 16-bit gray-plus-alpha pairs, and turns graphic paths
 * into flagged point lists. ToolbarSerializer and RegistryFactory reduce packed ARGB colors to
 * (gray, alpha) byte pairs and pass them, with a destination row and byte offset, to the inherited
 * parentFilter.ShowGroup. ToolbarSerializer writes into a row-per-array bitmap and RegistryFactory
 * into one contiguous array. BuilderEditor copies span bytes straight into a gray strip mask.
 * ActionTable walks GraphicPathItem chains, appends points built by ServerLoader, expands curve
 * segments through StoreSet, and later replays the points with a cursor.
 */
namespace MivaFen.Render.Xamarin.Mac {
    /// <summary>
    /// Targets an AddinSite whose Bitmap holds one byte array per row, indexed from Bounds.Y1. Each
    /// pixel takes two bytes, so pixel offsets are doubled.
    /// </summary>
    internal class ToolbarSerializer : DomainStack {
        private AddinSite nextData;

        /// <summary>
        /// Scratch buffer for the converted pair data of one ListLine call, sized for 65536 pixels
        /// at two bytes each. A larger count throws IndexOutOfRangeException.
        /// </summary>
        private byte[] pathCache;

        private const int managerAvailable = 65536;

        internal ToolbarSerializer(AddinSite nextData) {
            this.nextData = nextData;
            pathCache = new byte[131072];
        }

        /// <summary>
        /// Packs a color into alpha in the high byte and the integer mean of red, green and blue in
        /// the low byte. For example 0x80FF0000 gives alpha 0x80 and gray (255+0+0)/3 = 85, so the
        /// result is 0x8055.
        /// </summary>
        internal override int SelectNode(int nextData) {
            byte d = (byte)(nextData >> 24 & 255);
            byte e = (byte)(nextData >> 16 & 255);
            byte a = (byte)(nextData >> 8 & 255);
            byte b = (byte)(nextData & 255);
            byte c = (byte)((e + a + b) / 3);
            return d << 8 | c;
        }

        /// <summary>
        /// Visits spans 1 through ConnectView() of the row given by DetachProcess. For each span it
        /// passes the bitmap row, the span's start column converted to a byte offset, its length,
        /// and the partition's data buffers to ShowGroup.
        /// </summary>
        internal override void DisableDevice(PartitionAttribute nextData) {
            int a = nextData.DetachProcess;
            int b = nextData.ConnectView();
            int c = 1;
            DomainProvider d;
            byte[][] e = this.nextData.Bitmap;

            for (; c <= b; c++) {
                d = nextData.idHeader[c];
                parentFilter.ShowGroup(e[a - this.nextData.Bounds.Y1], (d.nextData - this.nextData.Bounds.X1) * 2, d.pathCache, nextData.filterHeader
                    , nextData.timerHandle, d
                        .managerAvailable);
            }
        }

        /// <summary>
        /// Converts `managerAvailable` packed colors, starting at index messageToken, into the
        /// scratch buffer as gray then alpha. It then sends the whole run to row pathCache at
        /// column nextData in one call.
        /// </summary>
        internal override void ListLine(int nextData, int pathCache, int managerAvailable, int[] namesAvailable, int messageToken, byte[] parentFilter
            , int nextMessage) {
            byte a, b, c, d;
            byte[][] e;

            for (int f = 0; f < managerAvailable; f++) {
                d = (byte)(namesAvailable[messageToken + f] >> 24 & 255);
                a = (byte)(namesAvailable[messageToken + f] >> 16 & 255);
                b = (byte)(namesAvailable[messageToken + f] >> 8 & 255);
                c = (byte)(namesAvailable[messageToken + f] & 255);
                this.pathCache[2 * f] = (byte)((a + b + c) / 3);
                this.pathCache[2 * f + 1] = d;
            }

            e = this.nextData.Bitmap;
            // The source offset is 0 because the packed pair buffer is filled from its start. The
            // destination offset is doubled from pixels to bytes.
            this.parentFilter.ShowGroup(e[pathCache - this.nextData.Bounds.Y1], (nextData - this.nextData.Bounds.X1) * 2, managerAvailable,
                this.pathCache, 0, parentFilter,
                nextMessage);
        }

        /// <summary>
        /// Copies a block of messageToken rows and namesAvailable pixels from a source AddinSite to
        /// this surface. The source block starts at row managerAvailable and column pathCache, and
        /// the target block at row nextMessage and column parentFilter.
        /// </summary>
        internal override void InsertActivator(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface nextData, int pathCache
            , int managerAvailable
            , int namesAvailable, int messageToken, int parentFilter, int nextMessage, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface lastTimer
                , int childPropStore) {
            byte[][] a = (nextData as AddinSite).Bitmap;
            int b = pathCache;
            int c = 0;
            byte[][] d, e;

            // Without a mask, one row of 255 values as wide as the source stands in for every row.
            // c stays 0, so d[g * c] always selects that row, and its offset b is 0.
            if (lastTimer == null) {
                childPropStore = 0;
                b = 0;
                d = new byte[1][];
                d[0] = new byte[nextData.nextMessage];

                for (int f = 0; f < nextData.nextMessage; f++) {
                    d[0][f] = 255;
                }
            } else {
                // With a mask, c = 1 selects mask row g for block row g, read from column
                // pathCache. A mask that is not a PdfGray8StripRenderingSurface makes the `as`
                // cast yield null.
                c = 1;
                d = (lastTimer as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }

            e = this.nextData.Bitmap;

            for (int g = 0; g < messageToken; g++) {
                this.parentFilter.ShowGroup(e[g + nextMessage - this.nextData.Bounds.Y1], (parentFilter - this.nextData.Bounds.X1) * 2,
                    namesAvailable, a[g + managerAvailable - nextData.Bounds.Y1], pathCache * 2,
                    d[g * c],
                    b);
            }
        }
    }

    /// <summary>
    /// Writes coverage bytes into a gray strip surface, one byte per pixel. It also exposes that
    /// surface as the mask.
    /// </summary>
    internal class BuilderEditor : DomainStack {
        private MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface messageToken;

        internal BuilderEditor(MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface nextData) {
            messageToken = nextData;
        }

        internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface ProcessBitmap() {
            return messageToken;
        }

        /// <summary>
        /// For each span of the row DetachProcess, copies d.pathCache bytes from timerHandle,
        /// starting at d.managerAvailable, into the strip row at the span's column. No doubling is
        /// needed, because this surface uses one byte per pixel.
        /// </summary>
        internal override void DisableDevice(PartitionAttribute nextData) {
            int a = nextData.DetachProcess;

            for (int b = nextData.ConnectView(), c = 1; c <= b; c++) {
                DomainProvider d = nextData.idHeader[c];
                System.Buffer.BlockCopy(nextData.timerHandle, d.managerAvailable, messageToken.Bitmap[a - messageToken.Bounds.Y1], d.nextData
                    - messageToken.Bounds.X1, d.pathCache);
            }
        }
    }

    /// <summary>
    /// Counterpart of ToolbarSerializer for a PdfByteRenderingSurface whose pixels sit in one array
    /// with a row stride of nextMessage pixels.
    /// </summary>
    internal class RegistryFactory : DomainStack {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface nextData;

        /// <summary>
        /// Holds 16384 pixels as gray/alpha pairs, matching the managerAvailable constant.
        /// </summary>
        private byte[] pathCache;

        private const int managerAvailable = 16384;

        internal RegistryFactory(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface nextData) {
            this.nextData = nextData;
            pathCache = new byte[32768];
        }

        internal override int SelectNode(int nextData) {
            byte d = (byte)(nextData >> 24 & 255);
            byte e = (byte)(nextData >> 16 & 255);
            byte a = (byte)(nextData >> 8 & 255);
            byte b = (byte)(nextData & 255);
            byte c = (byte)((e + a + b) / 3);
            return d << 8 | c;
        }

        /// <summary>
        /// The byte offset is ((row - Y1) * width + (column - X1)) * 2. With Y1 = X1 = 0, a width
        /// of 100, row 3 and column 5, it is (300 + 5) * 2 = 610.
        /// </summary>
        internal override void DisableDevice(PartitionAttribute nextData) {
            int a = nextData.DetachProcess;

            for (int b = nextData.ConnectView(), c = 1; c <= b; c++) {
                DomainProvider d = nextData.idHeader[c];
                parentFilter.ShowGroup(this.nextData.Bitmap, ((a - this.nextData.Bounds.Y1) * this.nextData.nextMessage + (d.nextData - this
                    .nextData.Bounds.X1)) * 2, d.pathCache, nextData.filterHeader,
                    nextData.timerHandle, d.managerAvailable);
            }
        }

        /// <summary>
        /// Converts colors the same way ToolbarSerializer.ListLine does, but the destination is
        /// located by the flat row-stride offset.
        /// </summary>
        internal override void ListLine(int nextData, int pathCache, int managerAvailable, int[] namesAvailable, int messageToken, byte[] parentFilter
            , int nextMessage) {
            {
                byte a, b, c, d;
                int e = 0;

                for (; e < managerAvailable; e++) {
                    d = (byte)(namesAvailable[messageToken + e] >> 24 & 255);
                    a = (byte)(namesAvailable[messageToken + e] >> 16 & 255);
                    b = (byte)(namesAvailable[messageToken + e] >> 8 & 255);
                    c = (byte)(namesAvailable[messageToken + e] & 255);
                    this.pathCache[2 * e] = (byte)((a + b + c) / 3);
                    this.pathCache[2 * e + 1] = d;
                }
            }
            this.parentFilter.ShowGroup(this.nextData.Bitmap, ((pathCache - this.nextData.Bounds.Y1) * this.nextData.nextMessage + (nextData - this
                .nextData.Bounds.X1)) * 2, managerAvailable, this.pathCache,
                0, parentFilter, nextMessage
                );
        }

        internal override void InsertActivator(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface nextData, int pathCache
            , int managerAvailable
            , int namesAvailable, int messageToken, int parentFilter, int nextMessage, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface lastTimer
                , int childPropStore) {
            byte[] a = (nextData as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;
            int b = pathCache;
            // c is the source width, used as the mask row stride. With a mask, row f reads from
            // mask offset f * width + pathCache.
            int c = nextData.nextMessage;
            byte[] d;

            // Without a mask, c and b drop to 0. Every row then reads the same opaque 255 row from
            // its start.
            if (lastTimer == null) {
                childPropStore = 0;
                b = 0;
                c = 0;
                d = new byte[nextData.nextMessage];

                for (int e = 0; e < nextData.nextMessage; e++) {
                    d[e] = 255;
                }
            } else {
                d = (lastTimer as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }

            for (int f = 0; f < messageToken; f++) {
                this.parentFilter.ShowGroup(this.nextData.Bitmap, ((f + nextMessage - this.nextData.Bounds.Y1) * this.nextData.nextMessage + (
                    parentFilter - this.nextData.Bounds.X1)) * 2, namesAvailable,
                    a, ((f + managerAvailable - nextData.Bounds.Y1) * nextData.nextMessage + pathCache) * 2, d, f * c + b);
            }
        }
    }

    /// <summary>
    /// Collects path points as ClientQueue entries that carry a flag value and two coordinates. It
    /// replays them in order through a read cursor.
    /// </summary>
    internal class ActionTable : MethodDictionary {
        /// <summary>
        /// Builds each stored entry from coordinates and flags.
        /// </summary>
        private ServerLoader nextMessage;

        /// <summary>
        /// Passed to every StoreSet created for a curve segment. FreeProcess replaces it.
        /// </summary>
        private double lastTimer;

        internal System.Collections.Generic.List<ClientQueue> childPropStore;

        /// <summary>
        /// Index of the next entry BuildDirectory returns.
        /// </summary>
        private int timerHandle;

        internal ActionTable(double nextData, ServerLoader pathCache) {
            childPropStore = new System.Collections.Generic.List<ClientQueue>();
            lastTimer = nextData;
            nextMessage = pathCache;
        }

        /// <summary>
        /// Copies the entry's two coordinates into the ref arguments and returns its flag value.
        /// </summary>
        private int ReadPoint(int nextData, ref double pathCache, ref double managerAvailable) {
            pathCache = childPropStore[nextData].pathCache;
            managerAvailable = childPropStore[nextData].managerAvailable;
            return childPropStore[nextData].nextData;
        }

        private int ReadPointFlags(int nextData) {
            return childPropStore[nextData].nextData;
        }

        private int ReadCloseFlag(int nextData) {
            return childPropStore[nextData].nextData & 128;
        }

        /// <summary>
        /// Empties the list but leaves the read cursor unchanged, so replaying from the start needs
        /// ProcessBitmap(0) afterwards.
        /// </summary>
        internal void FreeProcess(double nextData) {
            childPropStore.Clear();
            lastTimer = nextData;
        }

        /// <summary>
        /// Returns the next entry's flags and coordinates and advances the cursor. Once the cursor
        /// reaches Count it returns 0 and leaves the coordinates as they were.
        /// </summary>
        internal override int BuildDirectory(ref double nextData, ref double pathCache) {
            if (timerHandle >= childPropStore.Count) {
                return 0;
            }
            return ReadPoint(timerHandle++, ref nextData, ref pathCache);
        }

        /// <summary>
        /// Reads the entry before the last one. With fewer than two entries it returns 0 and leaves
        /// the arguments unchanged.
        /// </summary>
        internal int DetachTeltanex(ref double nextData, ref double pathCache) {
            if (childPropStore.Count > 1) {
                return ReadPoint(childPropStore.Count - 2, ref nextData, ref pathCache);
            }
            return 0;
        }

        internal int DetachProcess(ref double nextData, ref double pathCache) {
            if (childPropStore.Count > 0) {
                return ReadPoint(childPropStore.Count - 1, ref nextData, ref pathCache);
            }
            return 0;
        }

        internal void ConnectView(double nextData, double pathCache, int managerAvailable) {
            childPropStore.Add(nextMessage.ShowGroup(nextData, pathCache, managerAvailable));
        }

        /// <summary>
        /// Appends a point with flag 1. This is the flag a path item with command 1 produces.
        /// </summary>
        internal void InsertDatabase(double nextData, double pathCache) {
            ConnectView(nextData, pathCache, 1);
        }

        /// <summary>
        /// Appends a point with flag 2, which command 2 produces.
        /// </summary>
        internal void DisconnectMenu(double nextData, double pathCache) {
            ConnectView(nextData, pathCache, 2);
        }

        internal override void ProcessBitmap(int nextData) {
            timerHandle = nextData;
        }

        /// <summary>
        /// Calls nextData.InsertActivator() before the loop, then pulls points until
        /// Menu.FreeProcess accepts the returned value. Each point is stored with its command
        /// combined with d.
        /// </summary>
        private void AddCurvePoints(StoreSet nextData, int pathCache = 0, bool managerAvailable = true) {
            double a = 0d;
            double b = 0d;
            int c;
            int d = 0;

            nextData.InsertActivator();

            while (!Menu.FreeProcess(c = nextData.ProcessBitmap(ref a, ref b, ref d))) {
                // Non-short-circuit &, so Menu.DetachTeltanex is evaluated on every pass. When it
                // holds and the list already has entries, the command becomes 2 combined with d,
                // the same flag value DisconnectMenu uses.
                if (Menu.DetachTeltanex(c) & managerAvailable) {
                    if (childPropStore.Count > 0) {
                        c = 2 | d;
                    }
                }

                ConnectView(a, b, c | d);
            }
        }

        /// <summary>
        /// Appends the entry (0, 0, 79) only if the list is non-empty and Menu.ListServer accepts
        /// the last entry's flags.
        /// </summary>
        internal void UncheckReference() {
            if (childPropStore.Count > 0) {
                if (Menu.ListServer(ReadPointFlags(childPropStore.Count - 1))) {
                    ConnectView(0d, 0d, 79);
                }
            }
        }

        /// <summary>
        /// Walks the item chain and maps every point through the matrix before storing it. a and b
        /// keep the current point in transformed coordinates, and each curve starts from that
        /// point.
        /// </summary>
        internal void OpenPartition(MivaFen.Rendering.Core.GraphicPathItem nextData, MivaFen.Graphics.PdfMatrix pathCache, bool managerAvailable
            , PartitionDictionary namesAvailable) {
            double a = 0d;
            double b = 0d;

            for (; nextData != null; nextData = nextData.Next) {
                double c, d, e, f, g, h;

                switch (nextData.ItemCommand) {
                case 1:
                    a = (double)nextData.Points[0];
                    b = (double)nextData.Points[1];
                    pathCache.TransformPoint(ref a, ref b);
                    InsertDatabase(a, b);
                    continue;
                case 2:
                    a = (double)nextData.Points[0];
                    b = (double)nextData.Points[1];
                    pathCache.TransformPoint(ref a, ref b);
                    DisconnectMenu(a, b);
                    continue;
                // Six values make three points, each transformed. The StoreSet gets the current
                // point followed by them, and the last point becomes the new current point.
                case 3:
                    c = (double)nextData.Points[0];
                    d = (double)nextData.Points[1];
                    e = (double)nextData.Points[2];
                    f = (double)nextData.Points[3];
                    g = (double)nextData.Points[4];
                    h = (double)nextData.Points[5];
                    pathCache.TransformPoint(ref c, ref d);
                    pathCache.TransformPoint(ref e, ref f);
                    pathCache.TransformPoint(ref g, ref h);
                    StoreSet i = new StoreSet(a, b, c, d, e, f, g, h, lastTimer, namesAvailable);
                    AddCurvePoints(i, 0, true);
                    a = g;
                    b = h;
                    continue;
                // Two points are given, so the current point is repeated as the second coordinate
                // pair.
                case 4:
                    e = (double)nextData.Points[0];
                    f = (double)nextData.Points[1];
                    g = (double)nextData.Points[2];
                    h = (double)nextData.Points[3];
                    pathCache.TransformPoint(ref e, ref f);
                    pathCache.TransformPoint(ref g, ref h);
                    StoreSet j = new StoreSet(a, b, a, b, e, f, g, h, lastTimer, namesAvailable);
                    AddCurvePoints(j, 0, true);
                    a = g;
                    b = h;
                    continue;
                // Two points are given, so the end point (g, h) is repeated as the third
                // coordinate pair.
                case 5:
                    c = (double)nextData.Points[0];
                    d = (double)nextData.Points[1];
                    g = (double)nextData.Points[2];
                    h = (double)nextData.Points[3];
                    pathCache.TransformPoint(ref c, ref d);
                    pathCache.TransformPoint(ref g, ref h);
                    StoreSet k = new StoreSet(a, b, c, d, g, h, g, h, lastTimer, namesAvailable);
                    AddCurvePoints(k, 0, true);
                    a = g;
                    b = h;
                    continue;
                // Only this case leaves the switch to reach UncheckReference. Every other case
                // continues straight to the next item, and unknown commands are skipped.
                case 6:
                    break;
                default:
                    continue;
                }
                UncheckReference();
            }

            // Lets the caller request UncheckReference once more after the chain ends.
            if (managerAvailable) {
                UncheckReference();
            }
        }

        /// <summary>
        /// Same walk as OpenPartition, but stores coordinates untransformed. Unknown commands fall
        /// through the switch with no effect, and the next item is read after the switch.
        /// </summary>
        internal void BatchBuildSymbol(MivaFen.Rendering.Core.GraphicPathItem nextData, bool pathCache, PartitionDictionary managerAvailable) {
            double a = 0d;
            double b = 0d;
            MivaFen.Rendering.Core.GraphicPathItem aa;

            for (; nextData != null; nextData = aa) {
                double c, d, e, f, g, h;

                switch (nextData.ItemCommand) {
                case 1:
                    a = (double)nextData.Points[0];
                    b = (double)nextData.Points[1];
                    InsertDatabase(a, b);
                    break;
                case 2:
                    a = (double)nextData.Points[0];
                    b = (double)nextData.Points[1];
                    DisconnectMenu(a, b);
                    break;
                case 3:
                    c = (double)nextData.Points[0];
                    d = (double)nextData.Points[1];
                    e = (double)nextData.Points[2];
                    f = (double)nextData.Points[3];
                    g = (double)nextData.Points[4];
                    h = (double)nextData.Points[5];
                    StoreSet i = new StoreSet(a, b, c, d, e, f, g, h, lastTimer, managerAvailable);
                    AddCurvePoints(i, 0, true);
                    a = g;
                    b = h;
                    break;
                case 4:
                    e = (double)nextData.Points[0];
                    f = (double)nextData.Points[1];
                    g = (double)nextData.Points[2];
                    h = (double)nextData.Points[3];
                    StoreSet j = new StoreSet(a, b, a, b, e, f, g, h, lastTimer, managerAvailable);
                    AddCurvePoints(j, 0, true);
                    a = g;
                    b = h;
                    break;
                case 5:
                    c = (double)nextData.Points[0];
                    d = (double)nextData.Points[1];
                    g = (double)nextData.Points[2];
                    h = (double)nextData.Points[3];
                    StoreSet k = new StoreSet(a, b, c, d, g, h, g, h, lastTimer, managerAvailable);
                    AddCurvePoints(k, 0, true);
                    a = g;
                    b = h;
                    break;
                case 6:
                    UncheckReference();
                    break;
                }
                aa = nextData.Next;
            }

            if (pathCache) {
                UncheckReference();
            }
        }
    }

    /// <summary>
    /// Point node that holds two coordinates, an integer flag value, and a link to the next node in
    /// namesAvailable. The constructor leaves that link null.
    /// </summary>
    internal class SymbolList {
        internal double nextData;

        internal double pathCache;

        internal int managerAvailable;

        internal SymbolList namesAvailable;

        internal SymbolList(double nextData, double pathCache, int managerAvailable) {
            this.nextData = nextData;
            this.pathCache = pathCache;
            this.managerAvailable = managerAvailable;
        }
    }
}
