/*
 * Supports strip-based page rendering through several cooperating pieces. A byte stream reads a
 * one-bit strip surface. A tile renderer splits a page into bands and hands them to background
 * worker threads fed through concurrent queues. Two resamplers turn four-byte and three-byte
 * source pixels into packed ARGB integers. Span and pixel writers put gray-plus-alpha, gray,
 * integer or mask rows into strip surfaces, and a path iterator splits a source path into
 * flattened pieces. The workers and the tile renderer share the done events and the render nodes
 * broadcast to every queue.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using System.Collections.Concurrent;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    /// <summary>
    /// Serves a black-white strip surface as a byte stream, where the inherited variableHandle is
    /// the total byte length and categoryAvailable is the read position, as Read uses them.
    /// </summary>
    internal class BookmarkList : DiskAttribute
    {
        /// <summary>
        /// Bytes per strip, set through CloseSymbol; Read divides the position by it, so it must be
        /// non-zero before the first Read.
        /// </summary>
        private int stride;

        internal BookmarkList(PdfBlackWhiteStripRenderingSurface surface) : base(surface)
        {
            // Rounds each row up to whole bytes at one bit per pixel, then multiplies by
            // versionMap; for example activeUserData 10 gives (17 / 8) = 2 bytes, and with
            // versionMap 100 the length is 200.
            variableHandle = ((surface.activeUserData + 7) / 8) * surface.versionMap;
        }

        internal int CloseSymbol
        {
            get
            {
                return stride;
            }
            set
            {
                stride = value;
            }
        }

        /// <summary>
        /// Copies up to count bytes from the current position, crossing strip boundaries as needed,
        /// and returns how many were copied, or 0 once the stream is empty or fully read.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if ((variableHandle == 0) || (categoryAvailable == variableHandle))
            {
                return 0;
            }

            // Never reads past the total length, so the last call can return fewer bytes than
            // count.
            int chunkRead = (int)Math.Min(variableHandle - categoryAvailable, count);

            var strips = ((PdfBlackWhiteStripRenderingSurface)userDataHeader).Bitmap;

            // Maps the linear position to a strip and an offset inside it; with stride 2 and
            // position 3 this is strip 1, offset 1.
            int stripNumber = (int)((categoryAvailable) / stride);
            int bigStripOffset = (int)((categoryAvailable) % stride);

            // The position moves forward before the copy, because the loop below works only from
            // the local strip number and offset.
            categoryAvailable += chunkRead;

            int chunk;
            int left = chunkRead;
            while (left > 0)
            {
                // Only the first pass can start mid-strip; later passes start at offset 0 and take
                // a whole strip or whatever is left.
                chunk = Math.Min(left, stride - bigStripOffset);
                Array.Copy(strips[stripNumber], bigStripOffset, buffer, offset, chunk);
                // Subtracts the full remainder of the strip rather than chunk, so on the last pass
                // left drops to zero or below and the loop ends; with stride 2, offset 1 and count
                // 4, passes copy 1, 2 and 1 bytes and left goes 3, 1, -1.
                left -= (stride - bigStripOffset);
                stripNumber++;
                bigStripOffset = 0;
                offset += chunk;
            }
            return chunkRead;
        }
    }

    /// <summary>
    /// Drives one page with several worker threads, each owning its own tile renderer for one band
    /// of the page, and broadcasts every render node to all of them.
    /// </summary>
    internal class LineTree : PdfTileRenderer
    {
        private int pageNumber;
        private int threadCount;
        private NetworkCollection[] workers;
        /// <summary>
        /// Owned by the caller; worker i signals slot i + 1 when its thread finishes.
        /// </summary>
        private ManualResetEventSlim[] doneEvents;

        internal LineTree(int pageNumber, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] doneEvents) : base(0, threadCount)
        {
            this.pageNumber = pageNumber;
            this.threadCount = threadCount;
            this.graphicRenderer = renderer;
            this.doneEvents = doneEvents;
        }

        /// <summary>
        /// Prepares the page and starts the workers; it must run before UnregisterDomain,
        /// TestStream, SaveTreeNode or FormatDockingPane, which all index the workers array it
        /// fills.
        /// </summary>
        internal override void DeleteActivator(PdfRenderingSurface surface, BoundingBox pageBounds, BoundingBox tileBounds, PdfStandardRectangle pageBox, PdfStandardRectangle clipBox, PdfRendererSettings settings, int rotation, double dpi)
        {
            if (graphicRenderer == null)
            {
                // A TemplateService is created only when the constructor was given no renderer.
                graphicRenderer = new TemplateService(this.threadCount, settings);
            }

            // Moves the page bounds to the origin so X2 and Y2 hold width and height; X1 100 and
            // X2 700 become X1 0 and X2 600.
            pageBounds.X2 = pageBounds.X2 - pageBounds.X1;
            pageBounds.Y2 = pageBounds.Y2 - pageBounds.Y1;
            pageBounds.X1 = 0;
            pageBounds.Y1 = 0;

            surface.Bounds = pageBounds;

            // With more than one thread the page is split into threadCount boxes, and box i is the
            // tile of worker i.
            var bounds = this.threadCount > 1 ? pageBounds.Split(this.threadCount) : new BoundingBox[] { pageBounds };

            workers = new NetworkCollection[this.threadCount];

            for (int i = 0; i < this.threadCount; i++)
            {
                PdfTileRenderer renderer = new PdfTileRenderer(i, this.threadCount, settings.EnableRenderingCache);
                // Each worker gets its own clone of the graphic renderer rather than the shared
                // instance.
                renderer.GraphicRenderer = graphicRenderer.Clone();
                renderer.DeleteActivator(surface, pageBounds, bounds[i], pageBox, clipBox, settings, rotation, dpi);
                // Slot 0 is not filled here, so doneEvents needs at least threadCount + 1 entries.
                doneEvents[i + 1] = new ManualResetEventSlim(false);
                workers[i] = new NetworkCollection(renderer, this.pageNumber, settings, doneEvents[i + 1]);
                // Names the thread from the string returned by BatchBuildDisk(31517) followed by
                // the worker index.
                workers[i].RebuildGroup = PluginConverter.BatchBuildDisk(31517) + i.ToString();
                // Starts the worker thread, which from then on consumes its queue.
                workers[i].DeleteActivator();
            }
        }

        /// <summary>
        /// Forwards to every worker's tile renderer on the calling thread, not through the queues.
        /// </summary>
        internal override void UnregisterDomain()
        {
            for (int i = 0; i < this.threadCount; i++)
            {
                workers[i].ViewForm.UnregisterDomain();
            }
        }

        /// <summary>
        /// Runs the post-processing step of every worker's graphic renderer, one after another on
        /// the calling thread.
        /// </summary>
        internal void TestStream()
        {
            for (int i = 0; i < this.threadCount; i++)
            {
                workers[i].ViewForm.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        /// <summary>
        /// The same node goes into every queue, so each worker renders it against its own tile; the
        /// node has to be an IconDesigner or the cast throws.
        /// </summary>
        internal override void SaveTreeNode(PdfRenderNode node, PdfRendererSettings settings)
        {
            for (int i = 0; i < this.threadCount; i++)
            {
                workers[i].UnregisterDomain((IconDesigner)node);
            }
        }

        /// <summary>
        /// Gathers the errors recorded by the workers; the list is empty when none failed.
        /// </summary>
        internal List<PdfRenderingError> FormatDockingPane()
        {
            var result = new List<PdfRenderingError>();
            for (int i = 0; i < this.workers.Length; i++)
            {
                if (this.workers[i].ProcessBookmark != null)
                {
                    result.Add(this.workers[i].ProcessBookmark);
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Runs one tile renderer on a background thread that takes render nodes from a concurrent
    /// queue until it sees ParseComplete or a render throws.
    /// </summary>
    internal class NetworkCollection
    {
        private int pageNumber;
        private PdfTileRenderer tileRenderer;
        private PdfRendererSettings settings;
        private Thread thread;
        private ConcurrentQueue<IconDesigner> queue;
        private ManualResetEventSlim doneEvent;
        /// <summary>
        /// Stays null until a render throws on the worker thread.
        /// </summary>
        private PdfRenderingError error;

        internal NetworkCollection(PdfTileRenderer tileRenderer, int pageNumber, PdfRendererSettings settings, ManualResetEventSlim doneEvent)
        {
            this.tileRenderer = tileRenderer;
            this.pageNumber = pageNumber;
            this.settings = settings;

            // Background threads do not keep the process alive on their own.
            this.thread = new Thread(SaveTreeNode);
            this.thread.IsBackground = true;

            queue = new ConcurrentQueue<IconDesigner>();
            this.doneEvent = doneEvent;
            error = null;
        }

        internal PdfTileRenderer ViewForm
        {
            get
            {
                return tileRenderer;
            }
        }

        internal PdfRenderingError ProcessBookmark
        {
            get
            {
                return error;
            }
        }

        /// <summary>
        /// Exposes the worker thread's name.
        /// </summary>
        internal string RebuildGroup
        {
            get
            {
                return thread.Name;
            }
            set
            {
                thread.Name = value;
            }
        }

        /// <summary>
        /// Starts the thread; a Thread can be started only once, so a second call throws.
        /// </summary>
        internal void DeleteActivator()
        {
            thread.Start();
        }

        /// <summary>
        /// Can be called from any thread, because ConcurrentQueue handles concurrent enqueue and
        /// dequeue.
        /// </summary>
        internal void UnregisterDomain(IconDesigner node)
        {
            queue.Enqueue(node);
        }

        /// <summary>
        /// Thread body: renders queued nodes in arrival order, then signals doneEvent.
        /// </summary>
        internal void SaveTreeNode()
        {
            IconDesigner node;

            while (true)
            {
                // Polls without waiting, so while the queue is empty the loop runs again at once.
                if (queue.TryDequeue(out node))
                {
                    // ParseComplete ends the loop; that node is neither rendered nor passed to
                    // AllocateXmlFile.
                    if (node.Command == PdfRenderCommand.ParseComplete)
                    {
                        break;
                    }

                    try
                    {
                        tileRenderer.SaveTreeNode(node, settings);
                    }
                    catch (Exception ex)
                    {
                        // Records the page number, the managed thread id inserted into the format
                        // string from BatchBuildDisk(31549), and the full exception text.
                        error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.UnhandledException, string.Format(PluginConverter.BatchBuildDisk(31549), Thread.CurrentThread.ManagedThreadId) + ex.ToString());
                        // After a failure the worker stops, and nodes still queued or enqueued
                        // later are not rendered.
                        break;
                    }

                    // Reached only after a render that did not throw.
                    node.AllocateXmlFile();
                }
            }
            // Both loop exits arrive here, so the done event is set after ParseComplete and after
            // a failure alike.
            doneEvent.Set();
        }
    }

    /// <summary>
    /// Resamples a four-byte-per-pixel image into packed ARGB integers, optionally replacing alpha
    /// with values from a second source.
    /// </summary>
    internal class Connection : ToolboxResolver
    {
        private TemplateType alphaSource;
        /// <summary>
        /// Pixel bytes of the first strip, which the indexing below treats as the whole image.
        /// </summary>
        protected byte[] userDataHeader;
        /// <summary>
        /// Image width in pixels.
        /// </summary>
        protected int variableHandle;
        /// <summary>
        /// Image height in pixels.
        /// </summary>
        protected int categoryAvailable;
        /// <summary>
        /// Shift that brings the product of two weights back to weight scale.
        /// </summary>
        protected int currentPropStore = 14;

        internal Connection(PdfVisualImage image, DomainDesigner transform, NodeFactory filter, byte opacity, TemplateType alphaSource) : base(image, transform, filter, opacity)
        {
            // Four bytes per source pixel; it is the multiplier in the byte index below.
            this.messageCache = 4;
            this.variableHandle = image.Width;
            this.categoryAvailable = image.Height;
            this.alphaSource = alphaSource;
            this.userDataHeader = ((PdfImageStream)image.ImageStream).Strips[0];
        }

        /// <summary>
        /// Writes count packed pixels into destination from offset onward, one per step along the
        /// transformed source position.
        /// </summary>
        internal override void FormatSelection(int[] destination, int offset, int sourceX, int sourceY, int count)
        {
            keywordsEnabled.DetachTextFile(sourceX + cancelCollection, sourceY + nextCancel, count);

            int[] ss = new int[4];
            int x_cur = 0;

            int origOffset = offset;

            // half_X is the table extent in 8.8 fixed point and ends both weight loops; the
            // half_frac values centre the filter on the sample point.
            uint tmp = userDataList.DeleteActivator;
            int half_X = (int)tmp << 8;
            int half_fracX = ((int)tmp * nextLock) >> 1;
            int half_fracY = ((int)tmp * messageLength) >> 1;
            var v_resampleRowNumerators = userDataList.UnregisterDomain;

            // Holds the alpha source's values for the same pixels; it is used only when
            // alphaSource is set.
            int[] segmentsCoefCount = new int[count];

            if (this.alphaSource != null)
            {
                // Filled before the loop changes sourceX and sourceY, so it samples the same start
                // position as the colour pass.
                this.alphaSource.FormatSelection(segmentsCoefCount, 0, sourceX, sourceY, count);
            }

            do
            {
                // Turns the current position into source coordinates with 8 fractional bits.
                keywordsEnabled.RebuildGroup(ref sourceX, ref sourceY);

                sourceX += lastManager - half_fracX;
                sourceY += queryInstance - half_fracY;
                // Each accumulator starts at 1 << 13 rather than zero, and this start value is
                // part of the total divided by sum.
                ss[0] = ss[1] = ss[2] = ss[3] = 1 << 13;

                // Integer parts pick the first source row and column; the fraction picks the
                // starting weight index. For sourceY 0x0380, y is 3 and dY is (127 *
                // versionHeader) >> 8.
                int y = sourceY >> 8;
                int dY = ((255 - (sourceY & 255)) * versionHeader) >> 8;
                int sum = 0;
                int x = sourceX >> 8;
                int xStart = x;
                int dX = ((255 - (sourceX & 255)) * containerHeader) >> 8;
                int xX = dX;
                int xx = x;
                int yy = y;

                while (true)
                {
                    // Rows above or below the image reuse the nearest edge row, and columns below
                    // do the same for the edge column.
                    yy = y;
                    if (yy < 0)
                    {
                        yy = 0;
                    }
                    else if (yy >= this.categoryAvailable)
                    {
                        yy = this.categoryAvailable - 1;
                    }
                    // Vertical weight of this row; it is multiplied by each horizontal weight in
                    // the inner loop.
                    int g_v = v_resampleRowNumerators[dY];

                    dX = xX;
                    while (true)
                    {
                        xx = x;
                        if (xx < 0)
                        {
                            xx = 0;
                        }
                        else if (xx >= this.variableHandle)
                        {
                            xx = this.variableHandle - 1;
                        }

                        // Rows are stored bottom-up, so row yy is read from height - yy - 1; with
                        // height 10, width 8 and yy 0, xx 2, the index is (9 * 8 + 2) * 4 = 296.
                        x_cur = (((this.categoryAvailable - yy - 1) * (this.variableHandle) + xx)) * (this.messageCache);

                        // Combined weight, rounded and shifted by 14; two weights of 16384 give
                        // (2^28 + 8192) >> 14 = 16384.
                        int m = (g_v * v_resampleRowNumerators[dX] + (1 << 13)) >> this.currentPropStore;

                        ss[0] += this.userDataHeader[x_cur] * m;
                        ss[1] += this.userDataHeader[x_cur + 1] * m;
                        ss[2] += this.userDataHeader[x_cur + 2] * m;
                        ss[3] += this.userDataHeader[x_cur + 3] * m;

                        sum += m;
                        dX += containerHeader;
                        // The column loop stops once the weight index reaches the table extent, so
                        // the filter width follows from containerHeader.
                        if (dX >= half_X)
                        {
                            break;
                        }
                        x++;
                    }
                    dY += versionHeader;
                    // Same stopping rule for rows, with versionHeader as the step.
                    if (dY >= half_X)
                    {
                        break;
                    }
                    x = xStart;
                    y++;
                }

                // Dividing by the weight total gives a weighted mean, which is then clamped to
                // 0..255 below.
                ss[0] /= sum;
                ss[1] /= sum;
                ss[2] /= sum;
                ss[3] /= sum;

                if (ss[0] < 0)
                {
                    ss[0] = 0;
                }
                if (ss[1] < 0)
                {
                    ss[1] = 0;
                }
                if (ss[2] < 0)
                {
                    ss[2] = 0;
                }
                if (ss[3] < 0)
                {
                    ss[3] = 0;
                }

                if (ss[3] > 255)
                {
                    ss[3] = 255;
                }
                if (ss[0] > 255)
                {
                    ss[0] = 255;
                }
                if (ss[1] > 255)
                {
                    ss[1] = 255;
                }
                if (ss[2] > 255)
                {
                    ss[2] = 255;
                }

                // Source bytes 0, 1 and 2 go to bits 16, 8 and 0, and byte 3 becomes alpha after
                // scaling by currentLine: alpha 255 with currentLine 128 gives (32640 + 255) >> 8
                // = 128.
                destination[offset] = ((ss[3] * currentLine + 255) >> 8 << 24) + (ss[0] << 16) + (ss[1] << 8) + ss[2];
                offset++;

                // Moves the transform state on to the next destination pixel.
                keywordsEnabled = DomainDesigner.ProcessBookmark(keywordsEnabled);
                count--;
            } while (count > 0);

            if (this.alphaSource != null)
            {
                for (int i = 0; i < segmentsCoefCount.Length; i++)
                {
                    // Keeps the colour bits and replaces alpha with the low byte of the alpha
                    // source value, scaled by currentLine the same way.
                    destination[origOffset + i] = (destination[origOffset + i] & 0xFFFFFF) + (((segmentsCoefCount[i] & 0xFF) * currentLine + 255) >> 8 << 24);
                }
            }
        }
    }

    /// <summary>
    /// Resamples a three-byte-per-pixel image the same way as Connection, with fully opaque output
    /// alpha.
    /// </summary>
    internal class DeploymentSettings : ToolboxResolver
    {
        protected byte[] userDataHeader;
        protected int variableHandle;
        protected int categoryAvailable;
        protected int currentPropStore = 14;

        internal DeploymentSettings(PdfVisualImage image, DomainDesigner transform, NodeFactory filter, byte opacity) : base(image, transform, filter, opacity)
        {
            // Three bytes per source pixel in the byte index below.
            this.messageCache = 3;
            this.variableHandle = image.Width;
            this.categoryAvailable = image.Height;
            this.userDataHeader = ((PdfImageStream)image.ImageStream).Strips[0];
        }

        /// <summary>
        /// Same filter walk as Connection.FormatSelection but with three channels and no alpha
        /// source.
        /// </summary>
        internal override void FormatSelection(int[] destination, int offset, int sourceX, int sourceY, int count)
        {
            keywordsEnabled.DetachTextFile(sourceX + cancelCollection, sourceY + nextCancel, count);

            int[] ss = new int[3];
            int x_cur = 0;

            uint tmp = userDataList.DeleteActivator;
            int half_X = (int)tmp << 8;
            int half_fracX = ((int)tmp * nextLock) >> 1;
            int half_fracY = ((int)tmp * messageLength) >> 1;
            var v_resampleRowNumerators = userDataList.UnregisterDomain;

            do
            {
                keywordsEnabled.RebuildGroup(ref sourceX, ref sourceY);

                sourceX += lastManager - half_fracX;
                sourceY += queryInstance - half_fracY;
                // Accumulators start at 1 << 13, and this start value is part of the total divided
                // by sum.
                ss[0] = ss[1] = ss[2] = 1 << 13;

                int y = sourceY >> 8;
                int dY = ((255 - (sourceY & 255)) * versionHeader) >> 8;
                int sum = 0;
                int x = sourceX >> 8;
                int xStart = x;
                int dX = ((255 - (sourceX & 255)) * containerHeader) >> 8;
                int xX = dX;
                int xx = x;
                int yy = y;

                while (true)
                {
                    yy = y;
                    if (yy < 0)
                    {
                        yy = 0;
                    }
                    else if (yy >= this.categoryAvailable)
                    {
                        yy = this.categoryAvailable - 1;
                    }
                    int g_v = v_resampleRowNumerators[dY];

                    dX = xX;
                    while (true)
                    {
                        xx = x;
                        if (xx < 0)
                        {
                            xx = 0;
                        }
                        else if (xx >= this.variableHandle)
                        {
                            xx = this.variableHandle - 1;
                        }

                        // Bottom-up row order; height 10, width 8, yy 0, xx 2 gives (9 * 8 + 2) *
                        // 3 = 222.
                        x_cur = (((this.categoryAvailable - yy - 1) * (this.variableHandle) + xx)) * (this.messageCache);

                        int m = (g_v * v_resampleRowNumerators[dX] + (1 << 13)) >> this.currentPropStore;

                        ss[0] += this.userDataHeader[x_cur] * m;
                        ss[1] += this.userDataHeader[x_cur + 1] * m;
                        ss[2] += this.userDataHeader[x_cur + 2] * m;

                        sum += m;
                        dX += containerHeader;
                        if (dX >= half_X)
                        {
                            break;
                        }
                        x++;
                    }
                    dY += versionHeader;
                    if (dY >= half_X)
                    {
                        break;
                    }
                    x = xStart;
                    y++;
                }

                ss[0] /= sum;
                ss[1] /= sum;
                ss[2] /= sum;

                if (ss[0] < 0)
                {
                    ss[0] = 0;
                }
                if (ss[1] < 0)
                {
                    ss[1] = 0;
                }
                if (ss[2] < 0)
                {
                    ss[2] = 0;
                }

                if (ss[0] > 255)
                {
                    ss[0] = 255;
                }
                if (ss[1] > 255)
                {
                    ss[1] = 255;
                }
                if (ss[2] > 255)
                {
                    ss[2] = 255;
                }

                // Alpha is 255 scaled by currentLine, so currentLine 128 yields 128 << 24 for
                // every pixel.
                destination[offset] = ((255 * currentLine + 255) >> 8 << 24) + (ss[0] << 16) + (ss[1] << 8) + ss[2];
                offset++;

                keywordsEnabled = DomainDesigner.ProcessBookmark(keywordsEnabled);
                count--;
            } while (count > 0);
        }
    }

    /// <summary>
    /// Writes into a FormManager strip surface that stores two bytes per pixel, gray then alpha,
    /// converting ARGB colours to that form.
    /// </summary>
    internal class ServerProvider : NetworkSet
    {
        private FormManager surface;
        private byte[] grayBuffer;
        private const int MaxPixelCount = 1 << 16;

        internal ServerProvider(FormManager surface)
        {
            this.surface = surface;
            // Two bytes for each of MaxPixelCount pixels, so one ViewForm call can take at most
            // 65536 colours.
            grayBuffer = new byte[131072];
        }

        /// <summary>
        /// Packs alpha in the high byte and the mean of red, green and blue in the low byte;
        /// 0x80FF0000 gives alpha 128, gray 85, result 0x8055.
        /// </summary>
        internal override int RebuildGroup(int color)
        {
            byte alpha = (byte)((color >> 24) & 0xff);
            byte red = (byte)((color >> 16) & 0xff);
            byte green = (byte)((color >> 8) & 0xff);
            byte blue = (byte)((color) & 0xff);
            byte gray = (byte)((red + green + blue) / 3);
            return (int)((alpha << 8) | gray);
        }

        /// <summary>
        /// Writes each run of a span into the destination row of the span's line.
        /// </summary>
        internal override void DetachTextFile(EmulatorDictionary span)
        {
            int srcLine = span.ReplaceLine;
            int n = span.ReduceContext();
            int i = 1;
            ReferenceLayout p;

            var dst = this.surface.Bitmap;

            // Runs are read from index 1 through the count returned by ReduceContext.
            for (; i <= n; i++)
            {
                p = span.userDataList[i];
                // The column is doubled because the destination holds two bytes per pixel; the run
                // passes its length, its start in activeGenerator and the span's nextLock.
                firstContainer.EditEditor(dst[srcLine - this.surface.Bounds.Y1], (p.nextPath - this.surface.Bounds.X1) * 2, p.userDataHeader, span.nextLock, span.activeGenerator, p.variableHandle);
            }
        }

        internal override void ViewForm(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            byte alpha, red, green, blue;
            for (int i = 0; i < count; i++)
            {
                alpha = (byte)((colors[colorOffset + i] >> 24) & 0xff);
                red = (byte)((colors[colorOffset + i] >> 16) & 0xff);
                green = (byte)((colors[colorOffset + i] >> 8) & 0xff);
                blue = (byte)((colors[colorOffset + i]) & 0xff);
                // Gray goes first and alpha second in each pair, matching the destination layout.
                grayBuffer[2 * i] = (byte)((red + green + blue) / 3);
                grayBuffer[2 * i + 1] = alpha;
            }
            var dst = this.surface.Bitmap;
            // Row and column are made relative to the surface bounds before writing the pairs
            // through the mask.
            this.firstContainer.EditEditor(dst[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, count, this.grayBuffer, 0, mask, maskOffset);
        }

        /// <summary>
        /// Copies a width by height block from another FormManager surface row by row, through the
        /// given mask or a fully opaque one.
        /// </summary>
        internal override void ProcessBookmark(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskX)
        {
            var src = ((FormManager)source).Bitmap;
            int origX = sourceX;
            int count = 0;

            byte[][] mask;

            if (maskSurface == null)
            {
                maskX = 0;
                origX = 0;
                // A single row of 0xFF serves every row, because the row index is multiplied by a
                // count of 0.
                mask = new byte[1][] { new byte[source.activeUserData] };
                for (int u = 0; u < source.activeUserData; u++)
                {
                    mask[0][u] = 0xFF;
                }
            }
            else
            {
                // With a mask surface, count 1 makes row r use mask row r.
                count = 1;
                mask = ((PdfGray8StripRenderingSurface)maskSurface).Bitmap;
            }

            var dst = this.surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                // Source and destination are both two bytes per pixel, so both x offsets are
                // doubled.
                this.firstContainer.EditEditor(dst[row + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 2, width, src[row + sourceY - source.Bounds.Y1], sourceX * 2, mask[row * count], origX);
            }
        }
    }

    /// <summary>
    /// Writes into a one-byte gray surface, converting colours to gray and alpha pairs that the
    /// writer uses.
    /// </summary>
    internal class NodeEditor : NetworkSet
    {
        private PdfGray8StripRenderingSurface surface;
        private byte[] grayBuffer;
        private const int MaxPixelCount = 1 << 16;

        internal NodeEditor(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            grayBuffer = new byte[131072];
        }

        internal override int RebuildGroup(int color)
        {
            byte alpha = (byte)((color >> 24) & 0xff);
            byte red = (byte)((color >> 16) & 0xff);
            byte green = (byte)((color >> 8) & 0xff);
            byte blue = (byte)((color) & 0xff);
            byte gray = (byte)((red + green + blue) / 3);
            return (int)((alpha << 8) | gray);
        }

        internal override void DetachTextFile(EmulatorDictionary span)
        {
            int srcLine = span.ReplaceLine;
            int n = span.ReduceContext();
            int i = 1;
            ReferenceLayout p;

            var dst = this.surface.Bitmap;

            for (; i <= n; i++)
            {
                p = span.userDataList[i];
                // The column is not doubled, because the destination holds one byte per pixel.
                firstContainer.BatchBuildDisk(dst[srcLine - this.surface.Bounds.Y1], p.nextPath - this.surface.Bounds.X1, p.userDataHeader, span.nextLock, span.activeGenerator, p.variableHandle);
            }
        }

        internal override void ViewForm(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            byte alpha, red, green, blue;
            for (int i = 0; i < count; i++)
            {
                alpha = (byte)((colors[colorOffset + i] >> 24) & 0xff);
                red = (byte)((colors[colorOffset + i] >> 16) & 0xff);
                green = (byte)((colors[colorOffset + i] >> 8) & 0xff);
                blue = (byte)((colors[colorOffset + i]) & 0xff);
                grayBuffer[2 * i] = (byte)((red + green + blue) / 3);
                grayBuffer[2 * i + 1] = alpha;
            }
            var dst = this.surface.Bitmap;
            // Passes the gray and alpha pairs with an undoubled destination column.
            this.firstContainer.BatchBuildDisk(dst[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, this.grayBuffer, 0, mask, maskOffset);
        }

        internal override void ProcessBookmark(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskX)
        {
            var src = ((FormManager)source).Bitmap;
            int origX = sourceX;
            int count = 0;

            byte[][] mask;

            if (maskSurface == null)
            {
                maskX = 0;
                origX = 0;
                mask = new byte[1][] { new byte[source.activeUserData] };
                for (int u = 0; u < source.activeUserData; u++)
                {
                    mask[0][u] = 0xFF;
                }
            }
            else
            {
                count = 1;
                mask = ((PdfGray8StripRenderingSurface)maskSurface).Bitmap;
            }

            var dst = this.surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                // The source is a two-byte FormManager surface, so only the source x offset is
                // doubled.
                this.firstContainer.BatchBuildDisk(dst[row + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width, src[row + sourceY - source.Bounds.Y1], sourceX * 2, mask[row * count], origX);
            }
        }
    }

    /// <summary>
    /// Writes packed integer colours into an integer strip surface without conversion.
    /// </summary>
    internal class TextFileLayout : NetworkSet
    {
        private PdfStripRenderingSurface<int> surface;

        internal TextFileLayout(PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        internal override void DetachTextFile(EmulatorDictionary span)
        {
            int srcLine = span.ReplaceLine;
            int n = span.ReduceContext();
            int i = 1;
            ReferenceLayout p;

            var dst = this.surface.Bitmap;

            for (; i <= n; i++)
            {
                p = span.userDataList[i];
                // Each run is written at its column relative to the surface bounds, one integer
                // per pixel.
                firstContainer.SplitReference(dst[srcLine - this.surface.Bounds.Y1], p.nextPath - this.surface.Bounds.X1, p.userDataHeader, span.nextLock, span.activeGenerator, p.variableHandle);
            }
        }
        internal override void ViewForm(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            var dst = this.surface.Bitmap;
            // Colours go straight from the caller's array, with no intermediate buffer.
            this.firstContainer.SplitReference(dst[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, colors, colorOffset, mask, maskOffset);
        }

        /// <summary>
        /// Copies a block from another integer strip surface row by row, using the same mask rules
        /// as the gray writers.
        /// </summary>
        internal override void ProcessBookmark(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskX)
        {
            int[][] src = ((PdfStripRenderingSurface<int>)source).Bitmap;
            int origX = sourceX;
            int count = 0;
            byte[][] mask;

            if (maskSurface == null)
            {
                maskX = 0;
                origX = 0;
                mask = new byte[1][] { new byte[source.activeUserData] };
                for (int u = 0; u < source.activeUserData; u++)
                {
                    mask[0][u] = 0xFF;
                }
            }
            else
            {
                count = 1;
                mask = ((PdfGray8StripRenderingSurface)maskSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // One integer per pixel on both sides, so neither x offset is scaled.
                this.firstContainer.SplitReference(this.surface.Bitmap[row + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width, src[row + sourceY - source.Bounds.Y1], sourceX, mask[row * count], origX);
            }
        }
    }

    /// <summary>
    /// Writes coverage runs straight into a gray mask surface and exposes that surface as the mask.
    /// </summary>
    internal class TeltanexSite : NetworkSet
    {
        private PdfGray8StripRenderingSurface maskSurface;

        internal TeltanexSite(PdfGray8StripRenderingSurface surface)
        {
            maskSurface = surface;
        }

        /// <summary>
        /// Returns the surface that the writes below fill.
        /// </summary>
        internal override IMaskRenderingSurface DeleteActivator()
        {
            return maskSurface;
        }

        internal override void DetachTextFile(EmulatorDictionary span)
        {
            int srcLine = span.ReplaceLine;
            int n = span.ReduceContext();
            int i = 1;
            ReferenceLayout p;

            for (; i <= n; i++)
            {
                p = span.userDataList[i];
                // Buffer.BlockCopy counts bytes: it copies userDataHeader bytes from
                // activeGenerator at variableHandle into the mask row at the run's column.
                Buffer.BlockCopy(span.activeGenerator, p.variableHandle, maskSurface.Bitmap[srcLine - maskSurface.Bounds.Y1], p.nextPath - maskSurface.Bounds.X1, p.userDataHeader);
            }
        }
    }

    /// <summary>
    /// Wraps a source path iterator and passes each stretch of it through the flattener, handing
    /// back the flattener's output points one at a time.
    /// </summary>
    internal class FormAttribute : SelectionLayout
    {
        private SelectionLayout source;
        private PaneQueue flattener;
        private FlattenState state;
        /// <summary>
        /// Command and point read ahead from the source; they start the next stretch fed to the
        /// flattener.
        /// </summary>
        private int lastCommand;
        private double lastX;
        private double lastY;

        internal FormAttribute() { }

        /// <summary>
        /// Must be called before DeleteActivator or UnregisterDomain, which both use source and the
        /// flattener.
        /// </summary>
        internal void SaveTreeNode(SelectionLayout source, PaneQueue flattener)
        {
            this.source = source;
            this.flattener = flattener;
        }

        /// <summary>
        /// Rewinds the source and restarts the state machine, so the next call reads the first
        /// command afresh.
        /// </summary>
        internal override void DeleteActivator(int index)
        {
            this.source.DeleteActivator(index);
            state = FlattenState.ReadFirst;
        }

        /// <summary>
        /// Returns the next command and sets x and y; returns 0 from Flatten when the read-ahead
        /// command passes DeploySelection.
        /// </summary>
        internal override int UnregisterDomain(ref double x, ref double y)
        {
            int ilx = 0;
            bool done = false;

            while (!done)
            {
                switch (state)
                {
                    // Reads only the first command and point; later ones are read in Flatten.
                    case FlattenState.ReadFirst:
                        lastCommand = this.source.UnregisterDomain(ref lastX, ref lastY);
                        state = FlattenState.Flatten;
                        break;
                    case FlattenState.Flatten:
                        if (PluginSettings.DeploySelection(lastCommand))
                        {
                            return 0;
                        }
                        // Resets the flattener and gives it the read-ahead start point with
                        // command 1.
                        this.flattener.RebuildQueue();
                        this.flattener.EditDeployment(lastX, lastY, 1);
                        for (; ; )
                        {
                            // Keeps reading until one of the three tests below ends the stretch; a
                            // command that passes none of them is skipped.
                            ilx = this.source.UnregisterDomain(ref x, ref y);
                            if (PluginSettings.TestStream(ilx))
                            {
                                lastCommand = ilx;
                                // A command that passes DeployImage is kept as the start of the
                                // next stretch and is not fed to the flattener now.
                                if (PluginSettings.DeployImage(ilx))
                                {
                                    lastX = x;
                                    lastY = y;
                                    break;
                                }
                                this.flattener.EditDeployment(x, y, ilx);
                            }
                            else if (PluginSettings.DeploySelection(ilx))
                            {
                                // Records 0 as the read-ahead command, which the next Flatten step
                                // tests with DeploySelection.
                                lastCommand = 0;
                                break;
                            }
                            else if (PluginSettings.ConnectPage(ilx))
                            {
                                // The point is fed to the flattener and then ends the stretch.
                                this.flattener.EditDeployment(x, y, ilx);
                                break;
                            }
                        }
                        // Closes the input so the flattener can hand out its points in Emit.
                        this.flattener.CloneAssistant(0);
                        state = FlattenState.Emit;
                        break;
                    case FlattenState.Emit:
                        // A result that passes DeploySelection means the flattener is drained, so
                        // the loop goes back to Flatten for the next stretch; any other result is
                        // returned.
                        ilx = this.flattener.FormatSelection(ref x, ref y);
                        if (PluginSettings.DeploySelection(ilx))
                        {
                            state = FlattenState.Flatten;
                        }
                        else
                        {
                            done = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            return ilx;
        }

        private enum FlattenState
        {
            ReadFirst,
            Flatten,
            Emit
        }
    }
}
