/*
 * Turns vector paths into anti-aliased scanline coverage and writes that coverage into several
 * kinds of pixel surfaces. TreeNodeToken scales coordinates to 1/256 units, can clip every edge
 * against a box, and passes the start, line and close steps to its AssemblyToken. After
 * SelectSelection, each true return of EditDatabase leaves one scanline of spans in an
 * AssemblyAttribute. DirectoryEventArgs drives that loop and hands each scanline to a
 * PartitionAttribute subclass, which writes the spans into an int strip, gray strip, packed byte,
 * flat gray or flat int surface. The subclasses for int and byte pixels can also copy a rectangle
 * from another surface of their kind through an optional gray mask.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Writes into a PdfStripRenderingSurface&lt;int&gt;, whose Bitmap is an array of int rows. A
    /// row is picked by y minus Bounds.Y1 and a column by x minus Bounds.X1.
    /// </summary>
    internal class StoreInvoker : PartitionAttribute
    {
        private PdfStripRenderingSurface<int> addressList;
        internal StoreInvoker(PdfStripRenderingSurface<int> logCollection) => addressList = logCollection;
        /// <summary>
        /// Writes one scanline's spans. row is the scanline y, and spans are read from
        /// wrapperHeader at indices 1 through ReplaceSolution(), not from 0. Each span gives a
        /// start x, a length and an offset into the coverage bytes in activeFilter, and the x is
        /// made relative to the surface's left bound before the write.
        /// </summary>
        internal override void RegisterStub(AssemblyAttribute logCollection)
        {
            int row = logCollection.BuildToolbox;
            int spanCount = logCollection.ReplaceSolution();
            for (int index = 1; index <= spanCount; index++)
            {
                NodeHelper span = logCollection.wrapperHeader[index];
                timerHandle.ExtractDirectory(addressList.Bitmap[row - addressList.Bounds.Y1], span.logCollection - addressList.Bounds.X1, span.childUrl, logCollection.queryCache, logCollection.activeFilter, span.keywordsEnabled);
            }
        }
        /// <summary>
        /// Writes keywordsEnabled int pixels taken from addressList starting at nameInstance. Each
        /// pixel is weighted by the coverage in timerHandle starting at currentGenerator, and the
        /// run lands at surface point (logCollection, childUrl) after the bounds are subtracted.
        /// </summary>
        internal override void AddIcon(int logCollection, int childUrl, int keywordsEnabled, int[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator) => this.timerHandle.ExtractDirectory(this.addressList.Bitmap[childUrl - this.addressList.Bounds.Y1], logCollection - this.addressList.Bounds.X1, keywordsEnabled, addressList, nameInstance, timerHandle, currentGenerator);
        /// <summary>
        /// Copies a block nameInstance rows high and addressList pixels wide from source
        /// logCollection at (childUrl, keywordsEnabled) to this surface at (timerHandle,
        /// currentGenerator), weighted by the mask addressCache. The source must be a
        /// PdfStripRenderingSurface&lt;int&gt;, and a given mask must be a
        /// PdfGray8StripRenderingSurface, for the casts to yield a bitmap.
        /// </summary>
        internal override void BatchBuildEmulator(PdfRenderingSurface logCollection, int childUrl, int keywordsEnabled, int addressList, int nameInstance, int timerHandle, int currentGenerator, IMaskRenderingSurface addressCache, int filterCollection)
        {
            int maskOffset = childUrl;
            int maskRowStep = 0;
            int[][] sourceRows = (logCollection as PdfStripRenderingSurface<int>).Bitmap;
            byte[][] maskRows;
            // Without a mask, every pixel gets full weight. One row of 255 values is built at the
            // source's width, and a row step of 0 makes every block row reuse that row from column
            // 0.
            if (addressCache == null)
            {
                filterCollection = 0;
                maskOffset = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[logCollection.Width];
                for (int i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 255;
                }
            }
            else
            {
                // With a mask, block row r reads mask row r starting at column childUrl, the
                // source x; mask rows are counted from the block's first row.
                maskRowStep = 1;
                maskRows = (addressCache as PdfGray8StripRenderingSurface).Bitmap;
            }
            // Block row r maps to destination row r + currentGenerator and source row r +
            // keywordsEnabled, each less its own surface's Y1.
            for (int row = 0; row < nameInstance; row++)
            {
                this.timerHandle.ExtractDirectory(this.addressList.Bitmap[row + currentGenerator - this.addressList.Bounds.Y1], timerHandle - this.addressList.Bounds.X1, addressList, sourceRows[row + keywordsEnabled - logCollection.Bounds.Y1], childUrl - logCollection.Bounds.X1, maskRows[row * maskRowStep], maskOffset);
            }
        }
    }
    /// <summary>
    /// Writes coverage straight into a gray strip surface at one byte per pixel, and offers that
    /// surface as a mask through HideDeployment.
    /// </summary>
    internal class ReferenceType : PartitionAttribute
    {
        private PdfGray8StripRenderingSurface nameInstance;
        internal ReferenceType(PdfGray8StripRenderingSurface logCollection) => nameInstance = logCollection;
        internal override IMaskRenderingSurface HideDeployment() => nameInstance;
        internal override void RegisterStub(AssemblyAttribute logCollection)
        {
            int row = logCollection.BuildToolbox;
            int spanCount = logCollection.ReplaceSolution();
            for (int index = 1; index <= spanCount; index++)
            {
                NodeHelper span = logCollection.wrapperHeader[index];
                // A raw byte copy puts span.childUrl coverage bytes from activeFilter, starting at
                // the span's offset, into the row at the span x less X1. It replaces the bytes
                // that were there rather than blending with them.
                Buffer.BlockCopy(logCollection.activeFilter, span.keywordsEnabled, nameInstance.Bitmap[row - nameInstance.Bounds.Y1], span.logCollection - nameInstance.Bounds.X1, span.childUrl);
            }
        }
    }
    /// <summary>
    /// Targets a PdfByteRenderingSurface whose Bitmap is one flat byte array with four bytes per
    /// pixel, so pixel (x, y) starts at ((y - Y1) * Width + (x - X1)) * 4.
    /// </summary>
    internal class ConnectionStream : PartitionAttribute
    {
        private PdfByteRenderingSurface logCollection;
        private byte[] childUrl;
        /// <summary>
        /// Pixel capacity of the conversion buffer: 32768 pixels at 4 bytes each is the 131072
        /// bytes allocated in the constructor.
        /// </summary>
        private const int keywordsEnabled = 32768;
        internal ConnectionStream(PdfByteRenderingSurface logCollection)
        {
            this.logCollection = logCollection;
            // Every AddIcon call reuses this buffer, so a single run longer than 32768 pixels does
            // not fit.
            childUrl = new byte[131072];
        }
        internal override void RegisterStub(AssemblyAttribute logCollection)
        {
            int row = logCollection.BuildToolbox;
            int spanCount = logCollection.ReplaceSolution();
            for (int index = 1; index <= spanCount; index++)
            {
                NodeHelper span = logCollection.wrapperHeader[index];
                // Example: with Width 100, bounds at (0, 0), row 2 and span x 5, the byte offset
                // is (2 * 100 + 5) * 4 = 820.
                timerHandle.ExtractDirectory(this.logCollection.Bitmap, ((row - this.logCollection.Bounds.Y1) * this.logCollection.Width + (span.logCollection - this.logCollection.Bounds.X1)) * 4, span.childUrl, logCollection.queryCache, logCollection.activeFilter, span.keywordsEnabled);
            }
        }
        /// <summary>
        /// Repacks each int pixel into four bytes before the write, taking bits 16-23, 8-15, 0-7
        /// and 24-31 in that order. For instance, hex 11223344 becomes the bytes 22, 33, 44, 11.
        /// </summary>
        internal override void AddIcon(int logCollection, int childUrl, int keywordsEnabled, int[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
            for (int i = 0; i < keywordsEnabled; i++)
            {
                this.childUrl[4 * i + 3] = (byte)((addressList[nameInstance + i] >> 24) & 255);
                this.childUrl[4 * i] = (byte)((addressList[nameInstance + i] >> 16) & 255);
                this.childUrl[4 * i + 1] = (byte)((addressList[nameInstance + i] >> 8) & 255);
                this.childUrl[4 * i + 2] = (byte)((addressList[nameInstance + i]) & 255);
            }
            // The converted buffer is read from index 0, where it was written.
            this.timerHandle.ExtractDirectory(this.logCollection.Bitmap, ((childUrl - this.logCollection.Bounds.Y1) * this.logCollection.Width + (logCollection - this.logCollection.Bounds.X1)) * 4, keywordsEnabled, this.childUrl, 0, timerHandle, currentGenerator);
        }
        /// <summary>
        /// Same block copy as StoreInvoker's, but on flat byte arrays. Source and destination
        /// offsets are computed per row with the four-byte pixel size, and a given mask must be a
        /// flat PdfGray8RenderingSurface whose stride is taken as the source width.
        /// </summary>
        internal override void BatchBuildEmulator(PdfRenderingSurface logCollection, int childUrl, int keywordsEnabled, int addressList, int nameInstance, int timerHandle, int currentGenerator, IMaskRenderingSurface addressCache, int filterCollection)
        {
            int maskOffset = childUrl;
            int maskStride = logCollection.Width;
            byte[] source = (logCollection as PdfByteRenderingSurface).Bitmap;
            byte[] mask;
            // With no mask, one all-255 row and a stride of 0 give every pixel full weight, and
            // every block row starts at mask index 0.
            if (addressCache == null)
            {
                filterCollection = 0;
                maskOffset = 0;
                maskStride = 0;
                mask = new byte[logCollection.Width];
                for (int i = 0; i < mask.Length; i++)
                {
                    mask[i] = 255;
                }
            }
            else
            {
                // With a mask, block row r starts at mask index r * source width + childUrl.
                mask = (addressCache as PdfGray8RenderingSurface).Bitmap;
            }
            for (int row = 0; row < nameInstance; row++)
            {
                this.timerHandle.ExtractDirectory(this.logCollection.Bitmap, ((row + currentGenerator - this.logCollection.Bounds.Y1) * this.logCollection.Width + (timerHandle - this.logCollection.Bounds.X1)) * 4, addressList, source, ((row + keywordsEnabled - logCollection.Bounds.Y1) * logCollection.Width + (childUrl - logCollection.Bounds.X1)) * 4, mask, row * maskStride + maskOffset);
            }
        }
    }
    /// <summary>
    /// Flat gray counterpart of ReferenceType. Coverage bytes are copied into a single byte array
    /// at (y - Y1) * Width + (x - X1), and the surface is also offered as a mask.
    /// </summary>
    internal class BitmapConverter : PartitionAttribute
    {
        private PdfGray8RenderingSurface nameInstance;
        internal BitmapConverter(PdfGray8RenderingSurface logCollection) => nameInstance = logCollection;
        internal override IMaskRenderingSurface HideDeployment() => nameInstance;
        internal override void RegisterStub(AssemblyAttribute logCollection)
        {
            int row = logCollection.BuildToolbox;
            int spanCount = logCollection.ReplaceSolution();
            for (int index = 1; index <= spanCount; index++)
            {
                NodeHelper span = logCollection.wrapperHeader[index];
                Buffer.BlockCopy(logCollection.activeFilter, span.keywordsEnabled, nameInstance.Bitmap, (row - nameInstance.Bounds.Y1) * nameInstance.Width + (span.logCollection - nameInstance.Bounds.X1), span.childUrl);
            }
        }
    }
    /// <summary>
    /// Feeds path geometry to the AssemblyToken in logInstance and reads coverage back from it.
    /// Coordinates become 1/256 units and an optional box clips every edge. containerMap is
    /// QueueEventArgs 0 while no subpath is open, 1 while one is open, and 2 right after a close.
    /// </summary>
    internal class TreeNodeToken
    {
        private enum DatabaseCollection
        {
            logCollection = 256,
            childUrl = 255,
            keywordsEnabled = 512,
            addressList = 511,
        }
        private enum QueueEventArgs
        {
            logCollection = 0,
            childUrl = 1,
            keywordsEnabled = 2,
        }
        private ToolbarInfo logCollection;
        private ReferenceEditor childUrl;
        /// <summary>
        /// Stroke settings built over the two objects above; PrintControl sets them up before every
        /// stroke.
        /// </summary>
        private ToolbarLoader keywordsEnabled;
        /// <summary>
        /// Receives the stroked outline that AddResource then feeds back in point by point.
        /// </summary>
        private DomainContext addressList;
        private const int nameInstance = 0;
        private const int timerHandle = 1;
        private const int currentGenerator = 2;
        /// <summary>
        /// Fill rule; ToggleFile folds coverage only for PdfFillMode.Alternate.
        /// </summary>
        private PdfFillMode addressCache;
        /// <summary>
        /// filterCollection and activeFilter hold the first emitted point of the open subpath,
        /// which OpenRegistry joins back to.
        /// </summary>
        private int filterCollection;
        private int activeFilter;
        /// <summary>
        /// wrapperHeader and queryCache hold the unclipped point given to PrintProject under
        /// clipping; TestDrive clips the closing edge back to it.
        /// </summary>
        private int wrapperHeader;
        private int queryCache;
        /// <summary>
        /// currentPropStore and logDisposed hold the previous unclipped point, and reasonDisposed
        /// holds its outcode, so UpdateAssistant can clip from there to the next point.
        /// </summary>
        private int currentPropStore;
        private int logDisposed;
        private int reasonDisposed;
        private QueueEventArgs containerMap;
        /// <summary>
        /// Clip box in 1/256 units, used only while optionsInitialized is true.
        /// </summary>
        private BoundingBox syncObjectCount;
        private bool optionsInitialized;
        /// <summary>
        /// Scanline that EditDatabase works on next; SelectSelection sets it and each produced row
        /// advances it.
        /// </summary>
        private int namesList;
        internal AssemblyToken logInstance;
        /// <summary>
        /// Starts with the Winding rule, no subpath open and clipping off.
        /// </summary>
        internal TreeNodeToken(AssemblyToken logCollection)
        {
            addressCache = PdfFillMode.Winding;
            filterCollection = 0;
            activeFilter = 0;
            containerMap = QueueEventArgs.logCollection;
            optionsInitialized = false;
            syncObjectCount = new BoundingBox();
            logInstance = logCollection;
            this.logCollection = new ToolbarInfo();
            childUrl = new ReferenceEditor();
            keywordsEnabled = new ToolbarLoader(this.logCollection, childUrl);
            addressList = new DomainContext();
        }
        internal PdfFillMode ListCommand
        {
            get => addressCache;
            set => addressCache = value;
        }
        /// <summary>
        /// Resets logInstance and both helper objects, and returns to the Winding rule with no
        /// subpath open and clipping off. The box values stay in syncObjectCount, so PrintProject
        /// can turn clipping back on without calling ProcessStream.
        /// </summary>
        internal void ShowPackage()
        {
            logInstance.JoinReference();
            addressCache = PdfFillMode.Winding;
            filterCollection = 0;
            activeFilter = 0;
            containerMap = QueueEventArgs.logCollection;
            optionsInitialized = false;
            containerMap = QueueEventArgs.logCollection;
            logCollection.BatchBuildIcon();
            childUrl.BatchBuildIcon();
        }
        /// <summary>
        /// Sets the clip box corners truncated to 1/256 units, so 10.5 becomes 2688, and turns
        /// clipping on.
        /// </summary>
        internal void ProcessStream(double logCollection, double childUrl, double keywordsEnabled, double addressList)
        {
            syncObjectCount.X1 = (int)(logCollection * 256.0);
            syncObjectCount.Y1 = (int)(childUrl * 256.0);
            syncObjectCount.X2 = (int)(keywordsEnabled * 256.0);
            syncObjectCount.Y2 = (int)(addressList * 256.0);
            optionsInitialized = true;
        }
        /// <summary>
        /// Dispatches one path command by the kind DockingPaneSet reports. TestDrive closes the
        /// subpath, PrintProject starts a new one and ViewSelection extends it. Coordinates are
        /// scaled by 256 and truncated toward zero, so 1.999 becomes 511.
        /// </summary>
        internal void ReplaceMenu(double logCollection, double childUrl, int keywordsEnabled)
        {
            if (DockingPaneSet.ProcessStream(keywordsEnabled))
            {
                TestDrive();
            }
            else if (DockingPaneSet.SelectIcon(keywordsEnabled))
            {
                PrintProject((int)(logCollection * 256.0), (int)(childUrl * 256.0));
            }
            else if (DockingPaneSet.DeleteFile(keywordsEnabled))
            {
                ViewSelection((int)(logCollection * 256.0), (int)(childUrl * 256.0));
            }
        }
        /// <summary>
        /// Starts a subpath at (x, y) in 1/256 units. Under clipping, an open subpath is closed
        /// first, and the point is stored as both the start and the previous point. The subpath
        /// begins here only if the point is inside the box (outcode 0); otherwise state 0 lets the
        /// first edge that enters the box start it through UpdateAssistant.
        /// </summary>
        internal void PrintProject(int logCollection, int childUrl)
        {
            if (optionsInitialized)
            {
                if (logInstance.DeleteMemory)
                {
                    // ShowPackage clears the fill rule and the clipping flag, so both are put back
                    // afterward.
                    PdfFillMode mode = addressCache;
                    ShowPackage();
                    addressCache = mode;
                    optionsInitialized = true;
                }
                if (containerMap == QueueEventArgs.childUrl)
                {
                    TestDrive();
                }
                currentPropStore = (wrapperHeader = logCollection);
                logDisposed = (queryCache = childUrl);
                containerMap = QueueEventArgs.logCollection;
                reasonDisposed = CheckOptions(logCollection, childUrl, syncObjectCount);
                if (reasonDisposed == 0)
                {
                    SelectAssistant(logCollection, childUrl);
                }
            }
            else
            {
                SelectAssistant(logCollection, childUrl);
            }
        }
        /// <summary>
        /// Extends the subpath to (x, y). Under clipping this goes through UpdateAssistant; without
        /// it, ListConfig drops the point if no subpath has been started.
        /// </summary>
        internal void ViewSelection(int logCollection, int childUrl)
        {
            if (optionsInitialized)
            {
                UpdateAssistant(logCollection, childUrl);
            }
            else
            {
                ListConfig(logCollection, childUrl);
            }
        }
        /// <summary>
        /// Closes the open subpath and does nothing in states 0 and 2. Under clipping, the edge
        /// back to the stored unclipped start is clipped first, so its box corner points are
        /// emitted before OpenRegistry joins back to the first emitted point.
        /// </summary>
        internal void TestDrive()
        {
            if (containerMap == QueueEventArgs.childUrl)
            {
                if (optionsInitialized)
                {
                    UpdateAssistant(wrapperHeader, queryCache);
                }

                OpenRegistry();
            }
        }
        /// <summary>
        /// Turns an accumulated area value into an alpha from 0 to 255. Shifting right by 9 undoes
        /// the &lt;&lt; 9 that EditDatabase applies to cover, giving a coverage where 256 is full,
        /// and the sign is dropped. Under Alternate the coverage wraps every 512 and folds at 256,
        /// so 300 becomes 212 and 600 becomes 88. With childUrl set it is snapped to 0 or 255 at
        /// 127, and a final cap keeps it at most 255, so a Winding coverage of 400 gives 255.
        /// </summary>
        internal int ToggleFile(int logCollection, bool childUrl)
        {
            int coverage = logCollection >> 9;
            if (coverage < 0)
            {
                coverage = -coverage;
            }
            if (addressCache == PdfFillMode.Alternate)
            {
                coverage &= 0x1FF;
                if (coverage > 256)
                {
                    coverage = 512 - coverage;
                }
            }
            if (childUrl)
            {
                coverage = ((coverage <= 127) ? 0 : 255);
            }
            if (coverage > 255)
            {
                coverage = 255;
            }
            return coverage;
        }
        /// <summary>
        /// Must run before EditDatabase. It closes any open subpath and calls
        /// logInstance.ProcessStream. It returns false if logInstance.EnableOptions is then null,
        /// leaving namesList unchanged; otherwise namesList starts at logInstance.timerHandle.
        /// </summary>
        internal bool SelectSelection()
        {
            TestDrive();
            logInstance.ProcessStream();
            if (logInstance.EnableOptions == null)
            {
                return false;
            }
            namesList = logInstance.timerHandle;
            return true;
        }
        /// <summary>
        /// Produces the next scanline that has coverage. Rows run from namesList up to
        /// logInstance.addressCache inclusive, and rows that yield no spans are skipped.
        /// keywordsEnabled scales the running cover, and childUrl makes ToggleFile give only 0 or
        /// 255.
        /// </summary>
        internal bool EditDatabase(AssemblyAttribute logCollection, bool childUrl, double keywordsEnabled)
        {
            bool hasMore = true;
            while (hasMore)
            {
                if (namesList > logInstance.addressCache)
                {
                    hasMore = false;
                    break;
                }
                // Resets the scanline target for this row before any cells are added.
                logCollection.SelectIcon(namesList);
                RegistryScope registryScope = logInstance.ReplaceMenu((uint)namesList);
                int cover = 0;
                int scaled = 0;
                // The row's cells come as a linked list through nameInstance. Consecutive cells
                // with the same x are merged by summing their area, while cover keeps running
                // across the whole row.
                while (registryScope != null)
                {
                    int x = registryScope.logCollection;
                    int area = registryScope.addressList;
                    cover += registryScope.keywordsEnabled;
                    while ((registryScope = registryScope.nameInstance) != null && registryScope.logCollection == x)
                    {
                        area += registryScope.addressList;
                        cover += registryScope.keywordsEnabled;
                    }
                    // A cell with area gives its own pixel an alpha from the scaled cover less the
                    // area, and x then moves one past it. Example: cover 256, area 65536 and
                    // factor 1 give (256 << 9) - 65536 = 65536, which ToggleFile shifts back to
                    // 128.
                    if (area != 0)
                    {
                        scaled = (int)((double)cover * keywordsEnabled);
                        int alpha = ToggleFile((scaled << 9) - area, childUrl);
                        if (alpha != 0)
                        {
                            logCollection.DeleteFile(x, alpha);
                        }
                        x++;
                    }
                    // The gap up to the next cell's x has no area, so all its pixels share the
                    // alpha of the running cover alone; a zero alpha emits no span.
                    if ((registryScope != null) && registryScope.logCollection > x)
                    {
                        scaled = (int)((double)cover * keywordsEnabled);
                        int alpha = ToggleFile(scaled << 9, childUrl);
                        if (alpha != 0)
                        {
                            logCollection.EnableOptions(x, registryScope.logCollection - x, alpha);
                        }
                    }
                }
                // Stops at the first row whose target holds spans; otherwise moves on to the next
                // row.
                if (logCollection.ReplaceSolution() != 0)
                {
                    break;
                }
                namesList++;
            }
            // hasMore is still true only after that break, so OpenFunction runs, and namesList
            // moves past the row, only for a row with spans.
            if (hasMore)
            {
                logCollection.OpenFunction(namesList);
                namesList++;
            }
            return hasMore;
        }
        /// <summary>
        /// Rewinds the path at childUrl and feeds each vertex to ReplaceMenu. It stops at the first
        /// command for which DockingPaneSet.OpenFunction returns true, and that command is not fed.
        /// </summary>
        internal void CleanSymbol(ServerOptions logCollection, int childUrl = 0)
        {
            double x = 0;
            double y = 0;
            int command;
            logCollection.ViewPartition(childUrl);
            while (!DockingPaneSet.OpenFunction(command = logCollection.DeleteMemory(ref x, ref y)))
            {
                ReplaceMenu(x, y, command);
            }
        }
        /// <summary>
        /// Like CleanSymbol, but reads the DomainContext from index 0 and maps every point through
        /// the matrix before it is fed.
        /// </summary>
        internal void AddResource(DomainContext logCollection, PdfMatrix childUrl)
        {
            double x = 0;
            double y = 0;
            int command;
            logCollection.ViewPartition(0);
            while (!DockingPaneSet.OpenFunction(command = logCollection.DeleteMemory(ref x, ref y)))
            {
                childUrl.TransformPoint(ref x, ref y);
                ReplaceMenu(x, y, command);
            }
        }
        /// <summary>
        /// Starts a subpath in logInstance at the point, closing any open one first, and records
        /// the point so OpenRegistry can join back to it.
        /// </summary>
        private void SelectAssistant(int logCollection, int childUrl)
        {
            if (containerMap == QueueEventArgs.childUrl)
            {
                OpenRegistry();
            }
            logInstance.ListCommand(logCollection, childUrl);
            filterCollection = logCollection;
            activeFilter = childUrl;
            containerMap = QueueEventArgs.childUrl;
        }
        /// <summary>
        /// Adds a line point only when a subpath has been started or just closed; in state 0 the
        /// point is dropped. Any added point leaves state 1.
        /// </summary>
        private void ListConfig(int logCollection, int childUrl)
        {
            if (containerMap != QueueEventArgs.logCollection)
            {
                logInstance.ShowPackage(logCollection, childUrl);
                containerMap = QueueEventArgs.childUrl;
            }
        }
        /// <summary>
        /// Joins back to the subpath start in logInstance and moves to state 2, so a second close
        /// does nothing.
        /// </summary>
        internal void OpenRegistry()
        {
            if (containerMap == QueueEventArgs.childUrl)
            {
                logInstance.ShowPackage(filterCollection, activeFilter);
                containerMap = QueueEventArgs.keywordsEnabled;
            }
        }
        /// <summary>
        /// Clips the edge from the previous point to (x, y). With equal outcodes the edge is either
        /// wholly inside (outcode 0), which gives the point itself, or wholly within one outside
        /// region, which gives nothing. Otherwise BuildCommand supplies the clipped points, each
        /// starting a subpath in state 0 or extending it otherwise. The new point and its outcode
        /// then become the previous ones.
        /// </summary>
        internal void UpdateAssistant(int logCollection, int childUrl)
        {
            int outcode = CheckOptions(logCollection, childUrl, syncObjectCount);
            if (reasonDisposed == outcode)
            {
                if (outcode == 0)
                {
                    if (containerMap == QueueEventArgs.logCollection)
                    {
                        SelectAssistant(logCollection, childUrl);
                    }
                    else
                    {
                        ListConfig(logCollection, childUrl);
                    }
                }
            }
            else
            {
                int[] xs = new int[4];
                int[] ys = new int[4];
                int count = BuildCommand(currentPropStore, logDisposed, logCollection, childUrl, syncObjectCount, xs, ys);
                int index = 0;
                while (count-- > 0)
                {
                    if (containerMap == QueueEventArgs.logCollection)
                    {
                        SelectAssistant(xs[index], ys[index]);
                    }
                    else
                    {
                        ListConfig(xs[index], ys[index]);
                    }
                    index++;
                }
            }
            reasonDisposed = outcode;
            currentPropStore = logCollection;
            logDisposed = childUrl;
        }
        /// <summary>
        /// Cohen-Sutherland style outcode against the box: 1 past X2, 2 past Y2, 4 before X1, 8
        /// before Y1. Example: box (0,0)-(1000,1000) and point (-5, 2000) give 4 | 2 = 6.
        /// </summary>
        internal int CheckOptions(int logCollection, int childUrl, BoundingBox keywordsEnabled)
        {
            int left = (logCollection < keywordsEnabled.X1) ? 1 : 0;
            int top = (childUrl < keywordsEnabled.Y1) ? 1 : 0;
            bool right = logCollection > keywordsEnabled.X2;
            int bottom = (childUrl > keywordsEnabled.Y2) ? 1 : 0;
            return (right ? 1 : 0) | (bottom << 1) | (left << 2) | (top << 3);
        }
        /// <summary>
        /// Clips the segment from (logCollection, childUrl) to (keywordsEnabled, addressList)
        /// against the box, using a parameter t that is 0 at the start and 1 at the end. It writes
        /// at most three points into the two arrays and returns their count. Where the segment
        /// passes outside beyond a corner, a box corner is written in place of a crossing point.
        /// </summary>
        internal int BuildCommand(int logCollection, int childUrl, int keywordsEnabled, int addressList, BoundingBox nameInstance, int[] timerHandle, int[] currentGenerator)
        {
            int index = 0;
            double dx = keywordsEnabled - logCollection;
            double dy = addressList - childUrl;
            int count = 0;
            // A zero dx becomes ±1e-30, so the division gives a huge t instead of dividing by
            // zero. A vertical segment inside the x range gets a hugely negative entry time; one
            // outside the range gets a hugely positive one. The same holds for dy below.
            if (dx == 0)
            {
                dx = ((logCollection > nameInstance.X1) ? (-1E-30f) : 1E-30f);
            }
            float xEntry;
            float xExit;
            // Moving toward +x enters at X1 and leaves at X2, and moving the other way reverses
            // them; y is treated the same way.
            if (dx > 0.0)
            {
                xEntry = nameInstance.X1;
                xExit = nameInstance.X2;
            }
            else
            {
                xEntry = nameInstance.X2;
                xExit = nameInstance.X1;
            }
            double tEntryX = (xEntry - logCollection) / dx;
            if (dy == 0)
            {
                dy = ((childUrl > nameInstance.Y1) ? (-1E-30f) : 1E-30f);
            }
            double yEntry;
            double yExit;
            if (dy > 0.0)
            {
                yEntry = nameInstance.Y1;
                yExit = nameInstance.Y2;
            }
            else
            {
                yEntry = nameInstance.Y2;
                yExit = nameInstance.Y1;
            }
            double tEntryY = (yEntry - childUrl) / dy;
            double tFirst;
            double tSecond;
            // tFirst is the earlier of the two entry times. tSecond is the later one, from which
            // the segment is inside both slabs.
            if (tEntryX < tEntryY)
            {
                tFirst = tEntryX;
                tSecond = tEntryY;
            }
            else
            {
                tFirst = tEntryY;
                tSecond = tEntryX;
            }
            // If even the first entry lies past the end (t > 1), nothing is written.
            if (!(tFirst > 1.0))
            {
                // A positive first entry means the start lies outside on both axes, so the box
                // corner on the two entry sides is written.
                if (0.0 < tFirst)
                {
                    timerHandle[index] = (int)xEntry;
                    currentGenerator[index] = (int)yEntry;
                    index++;
                    count++;
                }
                if (!(tSecond > 1.0))
                {
                    // tExit, the earlier of the two exit times, ends the stretch that is inside
                    // both slabs.
                    double tExitX = (xExit - logCollection) / dx;
                    double tExitY = (yExit - childUrl) / dy;
                    double tExit = (tExitX < tExitY) ? tExitX : tExitY;
                    if (tSecond > 0.0 || tExit > 0.0)
                    {
                        // Leaving one slab before entering the other means the segment misses the
                        // box. A corner on the side of the later entry is written instead of
                        // crossing points.
                        if (tSecond > tExit)
                        {
                            if (tEntryX > tEntryY)
                            {
                                timerHandle[index] = (int)(xEntry + 0.5);
                                currentGenerator[index] = (int)(yExit + 0.5);
                            }
                            else
                            {
                                timerHandle[index] = (int)(xExit + 0.5);
                                currentGenerator[index] = (int)(yEntry + 0.5);
                            }
                            index++;
                            count++;
                        }
                        else
                        {
                            // The segment crosses the box. The entry point on the edge entered
                            // later is written if it lies after the start, rounded by adding 0.5
                            // before truncation.
                            if (tSecond > 0.0)
                            {
                                if (tEntryX > tEntryY)
                                {
                                    timerHandle[index] = (int)(xEntry + 0.5);
                                    currentGenerator[index] = (int)((double)childUrl + dy * tEntryX + 0.5);
                                }
                                else
                                {
                                    timerHandle[index] = (int)((double)logCollection + dx * tEntryY + 0.5);
                                    currentGenerator[index] = (int)(yEntry + 0.5);
                                }
                                index++;
                                count++;
                            }
                            // An exit time of 1 or more means the end point is inside, so it is
                            // written unchanged; otherwise the crossing on the first exit edge is
                            // used.
                            if (!(tExit < 1.0))
                            {
                                timerHandle[index] = keywordsEnabled;
                                currentGenerator[index] = addressList;
                            }
                            else if (tExitX < tExitY)
                            {
                                timerHandle[index] = (int)(xExit + 0.5);
                                currentGenerator[index] = (int)((double)childUrl + dy * tExitX + 0.5);
                            }
                            else
                            {
                                timerHandle[index] = (int)((double)logCollection + dx * tExitY + 0.5);
                                currentGenerator[index] = (int)(yExit + 0.5);
                            }
                            index++;
                            count++;
                        }
                    }
                }
            }
            // Example: box (0,0)-(100,100) and segment (-50,50) to (50,50). dy becomes -1e-30,
            // tEntryX is 0.5, tEntryY is hugely negative and tExit is 1.5, so the result is (0,50)
            // then (50,50) with a count of 2.
            return count;
        }
        /// <summary>
        /// Strokes a path and feeds the outline through AddResource. scale comes from the matrix. A
        /// width under 0.3 after scaling is raised to exactly 1 after scaling, and with timerHandle
        /// set a width of at least 1 is cut to 70%. Solid strokes are built directly into
        /// addressList; dashed ones pass through a ConnectionInvoker first.
        /// </summary>
        internal double PrintControl(ServerOptions logCollection, StrokeContext childUrl, PdfMatrix keywordsEnabled, double addressList = 1, bool nameInstance = false, bool timerHandle = false)
        {
            double scale = QueueAttribute.ExtractDirectory(keywordsEnabled);
            double lineWidth = childUrl.LineWidth;
            if (lineWidth * scale < 0.3)
            {
                lineWidth = 1.0 / scale;
            }
            if (lineWidth >= 1.0 & timerHandle)
            {
                lineWidth *= 0.7;
            }
            if (childUrl.DashPattern == null || childUrl.DashPattern.Length == 0)
            {
                // The stroke settings are reset, then given the style's join, cap, miter limit and
                // adjusted width before the outline is built.
                this.keywordsEnabled.AddCommand();
                this.keywordsEnabled.OpenXmlFile = childUrl.LineJoin;
                this.keywordsEnabled.GenerateDockingPane = childUrl.LineCap;
                this.keywordsEnabled.PrintControl = (float)childUrl.MiterLimit;
                this.keywordsEnabled.BuildCommand = (float)lineWidth;
                this.addressList.DeleteFile(logCollection, this.keywordsEnabled);
                AddResource(this.addressList, keywordsEnabled);
            }
            else
            {
                ConnectionInvoker mStrokePath = new ConnectionInvoker();
                double[] dashPattern = childUrl.DashPattern;
                // An odd-length pattern is repeated once so entries pair up as dash and gap: [3]
                // becomes [3, 3] and [2, 1, 4] becomes [2, 1, 4, 2, 1, 4].
                if (dashPattern.Length % 2 == 1)
                {
                    double[] doubled = new double[dashPattern.Length * 2];
                    Array.Copy(dashPattern, 0, doubled, 0, dashPattern.Length);
                    Array.Copy(dashPattern, 0, doubled, dashPattern.Length, dashPattern.Length);
                    dashPattern = doubled;
                }
                for (int i = 0; i < dashPattern.Length; i += 2)
                {
                    // Dashes of 1e-6 or less become 0.1 and negative gaps become 0. Both, and the
                    // phase below, are multiplied by addressList.
                    double seg = dashPattern[i];
                    const double min = 1E-06f;
                    if (seg <= min)
                        seg = 0.1f;
                    double gap = dashPattern[i + 1];
                    if (gap < 0.0)
                        gap = 0.0;
                    mStrokePath.ListConfig(seg * addressList, gap * addressList);
                }
                mStrokePath.OpenRegistry(childUrl.DashPhase * addressList);
                this.keywordsEnabled.AddCommand();
                this.keywordsEnabled.OpenXmlFile = childUrl.LineJoin;
                this.keywordsEnabled.GenerateDockingPane = childUrl.LineCap;
                this.keywordsEnabled.PrintControl = (float)childUrl.MiterLimit;
                this.keywordsEnabled.BuildCommand = (float)lineWidth;
                // The dashed path is built first, then stroked into addressList as in the solid
                // case.
                DomainContext dashedPath = new DomainContext();
                dashedPath.DeleteFile(logCollection, mStrokePath);
                this.addressList.DeleteFile(dashedPath, this.keywordsEnabled);
                AddResource(this.addressList, keywordsEnabled);
            }
            // Returns 2.5 only when the style's width is under 0.1, the final scaled width is
            // under 0.75 and timerHandle is clear. Example: LineWidth 0.05 at scale 10 scales to
            // 0.5, which is kept, so the result is 2.5. At scale 2 the width is raised to 0.5,
            // which scales to 1.0, so the result is 1.0.
            if (childUrl.LineWidth < 0.1 && lineWidth * scale < 0.75 && !timerHandle)
            {
                return 2.5;
            }
            return 1.0;
        }
    }
    /// <summary>
    /// Base for the surface writers. Every virtual method does nothing, HideDeployment gives no
    /// mask and EditFunction returns its argument. Most subclass writes go through timerHandle, so
    /// it must be set before they run; only the two gray writers' RegisterStub copy bytes directly.
    /// </summary>
    internal class PartitionAttribute
    {
        internal ActivatorEditor timerHandle;
        public PartitionAttribute()
        {
        }
        internal virtual void RegisterStub(AssemblyAttribute logCollection)
        {
        }
        internal virtual void AddIcon(int logCollection, int childUrl, int keywordsEnabled, int[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator)
        {
        }
        internal virtual void BatchBuildEmulator(PdfRenderingSurface logCollection, int childUrl, int keywordsEnabled, int addressList, int nameInstance, int timerHandle, int currentGenerator, IMaskRenderingSurface addressCache, int filterCollection)
        {
        }
        internal virtual IMaskRenderingSurface HideDeployment() => null;
        internal virtual int EditFunction(int logCollection) => logCollection;
    }
    /// <summary>
    /// Drives rasterization into a PartitionAttribute. logCollection is a pixel buffer that
    /// UpdateImage refills for each span, so it must hold the longest span.
    /// </summary>
    internal class DirectoryEventArgs
    {
        internal int[] logCollection;
        internal DirectoryEventArgs(int[] logCollection) => this.logCollection = logCollection;
        /// <summary>
        /// Coverage-only pass. After SelectSelection succeeds, the scanline target is set up from
        /// logInstance.nameInstance and currentGenerator, and every scanline EditDatabase yields
        /// goes to the writer's RegisterStub. addressList and nameInstance pass through as the
        /// on/off flag and the cover factor.
        /// </summary>
        internal void RegisterContext(TreeNodeToken logCollection, AssemblyAttribute childUrl, PartitionAttribute keywordsEnabled, bool addressList, double nameInstance)
        {
            if (logCollection.SelectSelection())
            {
                childUrl.DeleteMemory(logCollection.logInstance.nameInstance, logCollection.logInstance.currentGenerator, null);
                while (logCollection.EditDatabase(childUrl, addressList, nameInstance))
                {
                    keywordsEnabled.RegisterStub(childUrl);
                }
            }
        }
        /// <summary>
        /// Like RegisterContext but with a pixel source. The PartitionStream is prepared by
        /// OpenRegistry, coverage is never snapped, the factor is 1, and each scanline goes through
        /// BatchBuildIcon.
        /// </summary>
        internal void UpdateImage(TreeNodeToken logCollection, AssemblyAttribute childUrl, PartitionAttribute keywordsEnabled, PartitionStream addressList)
        {
            if (logCollection.SelectSelection())
            {
                childUrl.DeleteMemory(logCollection.logInstance.nameInstance, logCollection.logInstance.currentGenerator, null);
                addressList.OpenRegistry();
                while (logCollection.EditDatabase(childUrl, false, 1))
                {
                    BatchBuildIcon(childUrl, keywordsEnabled, addressList);
                }
            }
        }
        /// <summary>
        /// For each span, the PartitionStream fills the shared buffer from index 0 with span-length
        /// pixels for (x, row), and the writer then draws them with the span's coverage bytes from
        /// activeFilter.
        /// </summary>
        internal void BatchBuildIcon(AssemblyAttribute logCollection, PartitionAttribute childUrl, PartitionStream keywordsEnabled)
        {
            int row = logCollection.BuildToolbox;
            int spanCount = logCollection.ReplaceSolution();
            for (int index = 1; index <= spanCount; index++)
            {
                keywordsEnabled.ListConfig(this.logCollection, 0, logCollection.wrapperHeader[index].logCollection, row, logCollection.wrapperHeader[index].childUrl);
                childUrl.AddIcon(logCollection.wrapperHeader[index].logCollection, row, logCollection.wrapperHeader[index].childUrl, this.logCollection, 0, logCollection.activeFilter, logCollection.wrapperHeader[index].keywordsEnabled);
            }
        }
    }
    /// <summary>
    /// One coverage span: logCollection is its start x, childUrl its length in pixels and
    /// keywordsEnabled the offset of its first coverage byte in the scanline's activeFilter.
    /// </summary>
    internal class NodeHelper
    {
        internal int logCollection;
        internal int childUrl;
        internal int keywordsEnabled;
        public NodeHelper()
        {
        }
    }
    /// <summary>
    /// Int counterpart of StoreInvoker, but the Bitmap is one flat array, so a pixel sits at (y -
    /// Y1) * Width + (x - X1).
    /// </summary>
    internal class PackageDictionary : PartitionAttribute
    {
        private PdfIntRenderingSurface addressList;
        internal PackageDictionary(PdfIntRenderingSurface logCollection) => addressList = logCollection;
        internal override void RegisterStub(AssemblyAttribute logCollection)
        {
            int row = logCollection.BuildToolbox;
            int spanCount = logCollection.ReplaceSolution();
            for (int index = 1; index <= spanCount; index++)
            {
                NodeHelper span = logCollection.wrapperHeader[index];
                timerHandle.ExtractDirectory(addressList.Bitmap, (row - addressList.Bounds.Y1) * addressList.Width + (span.logCollection - addressList.Bounds.X1), span.childUrl, logCollection.queryCache, logCollection.activeFilter, span.keywordsEnabled);
            }
        }
        internal override void AddIcon(int logCollection, int childUrl, int keywordsEnabled, int[] addressList, int nameInstance, byte[] timerHandle, int currentGenerator) => this.timerHandle.ExtractDirectory(this.addressList.Bitmap, (childUrl - this.addressList.Bounds.Y1) * this.addressList.Width + (logCollection - this.addressList.Bounds.X1), keywordsEnabled, addressList, nameInstance, timerHandle, currentGenerator);
        /// <summary>
        /// ConnectionStream's flat-array block copy without the four-byte pixel size. The source
        /// must be a PdfIntRenderingSurface, and a given mask a PdfGray8RenderingSurface read at
        /// row * source width + childUrl.
        /// </summary>
        internal override void BatchBuildEmulator(PdfRenderingSurface logCollection, int childUrl, int keywordsEnabled, int addressList, int nameInstance, int timerHandle, int currentGenerator, IMaskRenderingSurface addressCache, int filterCollection)
        {
            int maskOffset = childUrl;
            int maskStride = logCollection.Width;
            int[] source = (logCollection as PdfIntRenderingSurface).Bitmap;
            byte[] mask;
            // With no mask, one full-weight row and a stride of 0 serve every block row.
            if (addressCache == null)
            {
                filterCollection = 0;
                maskOffset = 0;
                maskStride = 0;
                mask = new byte[logCollection.Width];
                for (int i = 0; i < logCollection.Width; i++)
                {
                    mask[i] = 255;
                }
            }
            else
            {
                mask = (addressCache as PdfGray8RenderingSurface).Bitmap;
            }
            for (int row = 0; row < nameInstance; row++)
            {
                this.timerHandle.ExtractDirectory(this.addressList.Bitmap, (row + currentGenerator - this.addressList.Bounds.Y1) * this.addressList.Width + (timerHandle - this.addressList.Bounds.X1), addressList, source, (row + keywordsEnabled - logCollection.Bounds.Y1) * logCollection.Width + (childUrl - logCollection.Bounds.X1), mask, row * maskStride + maskOffset);
            }
        }
    }
}
