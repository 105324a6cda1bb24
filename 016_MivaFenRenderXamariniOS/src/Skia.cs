/*
 * Implements rendering surfaces, read-only streams over surface bytes, and the pooling and
 * threading used for tiled rendering. AspectTable stores one packed int per pixel. DirectoryTable
 * stores rows of gray/alpha byte pairs. TemplateCollection and RegistryCollection read
 * black-and-white surface bytes through the position and length kept in FunctionSettings, and
 * ConditionSerializer copies them out in 64 KB blocks. DeploymentToken reuses reference-counted
 * ViewDictionary nodes, which return to its queue when their count reaches zero. IconManager
 * splits a page area among per-thread renderers and gathers their errors, and ClientToken runs one
 * render pass on a background thread and signals an event when it finishes.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics;
using System.ComponentModel;
using System.Threading;
using System.Collections.Concurrent;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Surface with one int per pixel in a flat row-major array. Clear writes alpha in the top
    /// byte, and SortDevice repacks the array into the byte order that ClearTextFile and
    /// ReadProcessedImageLine emit.
    /// </summary>
    internal class AspectTable : PdfIntRenderingSurface
    {
        internal AspectTable(int width, int height) : this(0, 0, width, height)
        {
        }

        internal AspectTable() : this(0, 0, 0, 0)
        {
        }

        internal AspectTable(int x, int y, int width, int height)
        {
            // Every size-only constructor ends here, so the pixel array is allocated rather than
            // borrowed.
            FormatBookmark(x, y, width, height);
        }

        internal AspectTable(int[] data, int x, int y, int width, int height)
        {
            // Wraps the caller's array as the pixel store when it is non-null; the caller keeps
            // sharing it.
            CloneStub(data, x, y, width, height);
        }

        internal override void FormatBookmark(int x, int y, int width, int height)
        {
            CloneStub(null, x, y, width, height);
        }

        /// <summary>
        /// With null data a zeroed width*height array is allocated, so a 0x0 surface gets an empty
        /// array. Bounds are exclusive on the far edge: x=10, width=5 gives X1=10, X2=15.
        /// </summary>
        internal void CloneStub(int[] data, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = data;
            if (data == null)
            {
                bitmap = new int[width * height];
            }

            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }


        /// <summary>
        /// Repacks every pixel in place from alpha-red-green-blue (high to low byte) to
        /// blue-green-red-alpha, and when FindQueue is set it first composites each pixel over
        /// white.
        /// </summary>
        internal override void SortDevice()
        {
            byte red, green, blue, alpha;
            if (FindQueue)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    red = (byte)(bitmap[i] >> 16 & 0xFF);
                    green = (byte)(bitmap[i] >> 8 & 0xFF);
                    blue = (byte)(bitmap[i] & 0xFF);
                    alpha = (byte)(bitmap[i] >> 24);
                    // Alpha 0 becomes pure white. Partial alpha blends toward 255, for example
                    // alpha=128 and red=0 gives cr=128*255=32640 and red=(0+32640)>>8=127.
                    if (alpha < 0xFF)
                    {
                        if (alpha == 0)
                        {
                            blue = green = red = 255;
                        }
                        else
                        {
                            int cr = (256 - alpha) * 255;
                            red = (byte)((alpha * red + cr) >> 8);
                            green = (byte)((alpha * green + cr) >> 8);
                            blue = (byte)((alpha * blue + cr) >> 8);
                        }
                    }

                    // In this branch alpha is always written as 0xFF, so the result is opaque. The
                    // shifted fields never overlap, so adding them acts as a bitwise OR.
                    bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + 0xFF;
                }
            }
            else
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    alpha = (byte)(bitmap[i] >> 24 & 0xFF);
                    red = (byte)(bitmap[i] >> 16 & 0xFF);
                    green = (byte)(bitmap[i] >> 8 & 0xFF);
                    blue = (byte)(bitmap[i] & 0xFF);
                    bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + alpha;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The new surface has its own array; with copyData false it stays zeroed.
            AspectTable surface = new AspectTable(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Row offset inside this surface's array. With Bounds X1=10, Y1=20, Width=100
                    // and a request at x=15, y=25, row 0 starts at 5*100+5=505. The requested
                    // region must lie inside Bounds, or Array.Copy throws.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width) + (x - Bounds.X1), surface.bitmap, i * width, width);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs in the alpha-red-green-blue order that SortDevice expects as its input, not in
            // the order it produces.
            int color = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = color;
            }
        }

        /// <summary>
        /// Writes every pixel as four bytes, taking bits 8-15, 16-23, 24-31 and 0-7 in turn. For
        /// the layout SortDevice produces, that is red, green, blue, alpha.
        /// </summary>
        internal override void ClearTextFile(Stream stream)
        {
            // A chunk of at most 8192 pixels fills exactly the 32768-byte buffer. For 20000 pixels
            // the chunks are 8192, 8192 and 3616, and an empty bitmap writes nothing.
            int chunksize = Math.Min(8192, bitmap.Length);
            int len = bitmap.Length;
            int offset = 0;
            int chcount = 0;
            byte[] buff = new byte[32768];
            while (len > 0)
            {
                chcount = 0;
                for (int i = 0; i < chunksize; i++)
                {
                    buff[4 * chcount] = (byte)(bitmap[offset] >> 8 & 0xFF);
                    buff[4 * chcount + 1] = (byte)(bitmap[offset] >> 16 & 0xFF);
                    buff[4 * chcount + 2] = (byte)(bitmap[offset] >> 24 & 0xFF);
                    buff[4 * chcount + 3] = (byte)(bitmap[offset] & 0xFF);
                    offset++;
                    chcount++;
                }

                stream.Write(buff, 0, chcount * 4);
                len -= chunksize;
                chunksize = Math.Min(8192, len);
            }
        }

        internal override bool DeployIcon(int width, int height)
        {
            // Reports whether the existing array is large enough to be reused for a width*height
            // surface.
            return width * height <= bitmap.Length;
        }

        internal override void EnableXmlFile(object data)
        {
            // Swaps in a new pixel store; a value that is not an int[] raises
            // InvalidCastException.
            bitmap = (int[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies one full row of Bounds.Width pixels. Row y counts from the start of the
            // array, not from Bounds.Y1.
            int size = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * size, buffer, offset, size);
            byte pxh;
            // Rotates each 4-byte group left by one. On a little-endian platform the SortDevice
            // layout sits in memory as alpha, red, green, blue, which becomes red, green, blue,
            // alpha.
            for (int px = offset; px < size + offset; px = px + 4)
            {
                pxh = buffer[px];
                buffer[px] = buffer[px + 1];
                buffer[px + 1] = buffer[px + 2];
                buffer[px + 2] = buffer[px + 3];
                buffer[px + 3] = pxh;
            }
        }


    }

    /// <summary>
    /// Strip surface whose rows are byte arrays holding two bytes per pixel: gray, then alpha.
    /// </summary>
    internal class DirectoryTable : PdfStripRenderingSurface<byte>
    {
        internal DirectoryTable(int width, int height) : this(0, 0, width, height)
        {
        }

        internal DirectoryTable() : this(0, 0, 0, 0)
        {
        }

        internal DirectoryTable(int x, int y, int width, int height) : this(null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal DirectoryTable(byte[][] data, int x, int y, int width, int height) : base(data, x, y, width, height)
        {
            type = PdfRenderingSurfaceType.Gray8;
            pixelSize = 2;
            if (data == null)
            {
                // Only a surface without supplied rows asks the base class to set itself up for
                // the given area.
                FormatBookmark(x, y, width, height);
            }

            hasAlphaChannel = true;
            channelCount = 1;
        }

        internal override void PublishBitmap(int count)
        {
            // Replaces parentData with count new DeploymentEventArgs objects, each tied to this
            // surface.
            parentData = new DeploymentEventArgs[count];
            for (int i = 0; i < count; i++)
            {
                parentData[i] = new DeploymentEventArgs(this);
            }
        }

        internal override void FormatBookmark(int x, int y, int width, int height)
        {
            base.FormatBookmark(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Gray is the plain average of the three channels, for example r=255, g=0, b=0 gives
            // 85. Alpha is written unchanged into the second byte of each pair.
            byte gray = (byte)((r + g + b) / 3);
            foreach (byte[] line in Bitmap)
            {
                for (int px = 0; px < line.Length; px = px + pixelSize)
                {
                    line[px] = gray;
                    line[px + 1] = a;
                }
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 0xff);
            byte g = (byte)((argb >> 8) & 0xff);
            byte b = (byte)((argb) & 0xff);
            byte gray = (byte)((r + g + b) / 3);
            if (Width * Height > 0)
            {
                foreach (byte[] line in Bitmap)
                {
                    for (int px = 0; px < line.Length; px = px + pixelSize)
                    {
                        // Only pixels with non-zero alpha take the new gray; alpha itself is left
                        // as it was.
                        if (line[px + 1] != 0)
                        {
                            line[px] = gray;
                        }
                    }
                }
            }
        }

        internal override void CleanTemplate()
        {
        }

        internal override bool DeployIcon(int width, int height)
        {
            byte[][] bm = Bitmap;
            // Checks the row count and the byte length of the first row only, on the assumption
            // that all rows are equally long.
            return bm.Length >= height && bm[0].Length >= width * pixelSize;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            DirectoryTable surface = new DirectoryTable(x, y, width, height);
            if (copyData)
            {
                byte[][] bmtemplate = Bitmap;
                byte[][] bmdst = surface.Bitmap;
                for (int i = 0; i < height; i++)
                {
                    // Offsets and lengths are doubled because each pixel takes two bytes, and the
                    // row index is made relative to Bounds.Y1.
                    Array.Copy(bmtemplate[y - Bounds.Y1 + i], (x - Bounds.X1) * 2, bmdst[i], 0, width * 2);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (byte[] item in Bitmap)
            {
                for (int i = 0; i < item.Length; i = i + 2)
                {
                    // Scales each alpha byte by alpha/256 with rounding. Stored 255 with alpha=128
                    // gives (32640+255)>>8=128, alpha=255 leaves 255 as it is, and alpha=0 gives
                    // 0.
                    item[i + 1] = (byte)((item[i + 1] * alpha + 255) >> 8);
                }
            }
        }


    }

    /// <summary>
    /// Read-only stream over a black-and-white surface stored as one flat byte array.
    /// </summary>
    internal class TemplateCollection : ConditionSerializer
    {
        internal TemplateCollection(PdfBlackWhiteRenderingSurface surface) : base(surface)
        {
            // Length in bytes, with each row padded to whole bytes at one bit per pixel: width 10
            // and height 3 give 2*3=6.
            namesCount = (surface.Width + 7) / 8 * surface.Height;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0 at the end or on an empty surface, which callers such as WriteTo treat as
            // end of data.
            if (namesCount == 0 || handlerCollection == namesCount)
            {
                return 0;
            }

            int readCount = (int)Math.Min(namesCount - handlerCollection, count);
            // Because the stream position is a byte offset into the flat array, it is used
            // directly as the source index.
            Array.Copy((lastUserData as PdfBlackWhiteRenderingSurface).Bitmap, (int)handlerCollection, buffer, offset, readCount);
            handlerCollection = handlerCollection + readCount;
            return readCount;
        }


    }

    /// <summary>
    /// Read-only stream over a black-and-white strip surface, where each row is its own byte array.
    /// </summary>
    internal class RegistryCollection : ConditionSerializer
    {
        private int lineSize;


        internal RegistryCollection(PdfBlackWhiteStripRenderingSurface surface) : base(surface)
        {
            namesCount = (surface.Width + 7) / 8 * surface.Height;
        }

        /// <summary>
        /// Byte length of one row. It must be set to a positive value before Read, which divides
        /// the position by it.
        /// </summary>
        internal int SelectPath
        {
            get
            {
                return lineSize;
            }

            set
            {
                lineSize = value;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (namesCount == 0 || handlerCollection == namesCount)
            {
                return 0;
            }

            int readCount = (int)Math.Min(namesCount - handlerCollection, count);
            byte[][] bm = (lastUserData as PdfBlackWhiteStripRenderingSurface).Bitmap;
            // Turns the flat position into a row and a column. For example, lineSize=4 and
            // position 6 give row 1, column 2.
            int line = (int)(handlerCollection / lineSize);
            int linepos = (int)(handlerCollection % lineSize);
            handlerCollection = handlerCollection + readCount;
            int readstep;
            int remaining = readCount;
            while (remaining > 0)
            {
                readstep = Math.Min(remaining, lineSize - linepos);
                Array.Copy(bm[line], linepos, buffer, offset, readstep);
                // Subtracting the rest of the row rather than readstep lets remaining drop to zero
                // or below once the final partial copy is done. With lineSize=4, position 6 and
                // count 5, the copies are 2 and then 3 bytes, and remaining ends at -1.
                remaining = remaining - (lineSize - linepos);
                line++;
                linepos = 0;
                offset = offset + readstep;
            }

            return readCount;
        }


    }

    internal abstract class ConditionSerializer : FunctionSettings
    {
        internal ConditionSerializer(PdfRenderingSurface surface) : base(surface)
        {
        }

        /// <summary>
        /// Copies from the current position, not from byte 0, until a read returns fewer than 65536
        /// bytes. If the data length is an exact multiple, one final read of 0 bytes ends the loop.
        /// The position is then restored.
        /// </summary>
        public override void WriteTo(Stream stream)
        {
            byte[] buffer = new byte[65536];
            int count = buffer.Length;
            long position = Position;
            while (count == buffer.Length)
            {
                count = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, count);
            }

            Position = position;
        }


    }

    /// <summary>
    /// Base for read-only, seekable streams over a surface. namesCount is the length in bytes and
    /// handlerCollection is the read position; subclasses supply Read.
    /// </summary>
    internal abstract class FunctionSettings : PdfStream
    {
        protected PdfRenderingSurface lastUserData;
        protected long namesCount;
        protected long handlerCollection;
        internal FunctionSettings(PdfRenderingSurface surface)
        {
            lastUserData = surface;
            handlerCollection = 0;
        }

        internal PdfRenderingSurface BuildStub
        {
            get
            {
                return lastUserData;
            }
        }

        public override long Length
        {
            get
            {
                return namesCount;
            }
        }

        public override long Position
        {
            get
            {
                return handlerCollection;
            }

            set
            {
                if (namesCount > 0)
                {
                    // Clamps only the upper end, and on a zero-length stream the assignment is
                    // ignored.
                    handlerCollection = value <= namesCount ? value : namesCount;
                }
            }
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return true;
            }
        }

        public override int ReadByte()
        {
            // Single-byte reads and Peek always report end of stream; data comes only through
            // Read.
            return -1;
        }

        /// <summary>
        /// Writing, setting the length and flushing do nothing, which matches CanWrite returning
        /// false.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
        }

        public override void WriteByte(byte value)
        {
        }

        public override void SetLength(long value)
        {
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    handlerCollection = offset;
                    break;
                case SeekOrigin.Current:
                    handlerCollection = handlerCollection + offset;
                    break;
                case SeekOrigin.End:
                    // For End, a negative offset moves back from the end. The result is then
                    // clamped to [0, namesCount].
                    handlerCollection = namesCount + offset;
                    break;
            }

            // Whatever the origin, the result is clamped to [0, namesCount]. On a 100-byte stream,
            // Seek(-10, Current) at position 5 gives 0, and Seek(20, End) gives 100.
            if (handlerCollection < 0)
            {
                handlerCollection = 0;
            }

            if (handlerCollection > namesCount)
            {
                handlerCollection = namesCount;
            }

            return handlerCollection;
        }

        public override int Peek()
        {
            return -1;
        }


    }

    /// <summary>
    /// Gets render nodes from a pool sized by the configured render thread count, so each node can
    /// be shared by that many consumers.
    /// </summary>
    internal class DirectoryLayout : TeltanexDictionary
    {
        private DeploymentToken pool;

        internal DirectoryLayout(PdfTileRenderer renderer, PdfRendererSettings settings) : base(renderer, settings)
        {
            pool = new DeploymentToken(settings.RenderThreadCount);
        }

        internal override PdfRenderNode SortVector(PdfRenderCommand command)
        {
            return pool.ReduceDialog(command);
        }


    }

    /// <summary>
    /// Render node with an atomic reference count; the last release hands it back to its pool.
    /// </summary>
    internal class ViewDictionary : PdfRenderNode
    {
        private DeploymentToken pool;
        private int references;

        internal ViewDictionary(PdfRenderCommand command, DeploymentToken pool, int references) : base(command)
        {
            this.pool = pool;
            this.references = references;
        }

        internal int ReduceDialog
        {
            get
            {
                return references;
            }

            set
            {
                references = value;
            }
        }

        internal void InsertBookmark()
        {
            // Interlocked keeps concurrent releases from losing a decrement. Only the release that
            // brings the count to exactly 0 requeues the node, so the node goes back to the pool
            // once per use.
            if (Interlocked.Decrement(ref references) == 0)
            {
                pool.InsertBookmark(this);
            }
        }


    }

    /// <summary>
    /// Splits one tile into horizontal or grid sections, depending on BoundingBox.Split, for
    /// threadCount workers, each with its own PdfTileRenderer and cloned graphic renderer.
    /// </summary>
    internal class IconManager : PdfTileRenderer
    {
        private int identifier;
        private int threadCount;
        private BookmarkEventArgs[] workers;
        private ManualResetEventSlim[] doneEvents;

        internal IconManager(int identifier, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] doneEvents) : base(0, threadCount)
        {
            this.identifier = identifier;
            this.threadCount = threadCount;
            graphicRenderer = renderer;
            this.doneEvents = doneEvents;
        }

        internal override void DisableTemplate(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox section, PdfStandardRectangle rectangle, PdfRendererSettings settings, int index, double scale)
        {
            // A missing renderer is created here, so every worker below can clone from a non-null
            // instance.
            if (graphicRenderer == null)
            {
                graphicRenderer = new BookmarkHelper(threadCount, settings);
            }

            // Moves the area to the origin while keeping its size, for example (100,50,300,250)
            // becomes (0,0,200,200). Every worker renderer then receives these bounds.
            bounds.X2 = bounds.X2 - bounds.X1;
            bounds.Y2 = bounds.Y2 - bounds.Y1;
            bounds.X1 = 0;
            bounds.Y1 = 0;
            surface.Bounds = bounds;
            BoundingBox[] sections = threadCount > 1 ? bounds.Split(threadCount) : new BoundingBox[]
            {
                bounds
            };
            workers = new BookmarkEventArgs[threadCount];
            for (int i = 0; i < threadCount; i++)
            {
                PdfTileRenderer renderer = new PdfTileRenderer(i, threadCount, settings.EnableRenderingCache);
                renderer.GraphicRenderer = graphicRenderer.Clone();
                renderer.DisableTemplate(surface, bounds, sections[i], rectangle, settings, index, scale);
                // Worker i uses slot i+1, so doneEvents must hold at least threadCount+1 entries;
                // slot 0 is not touched here.
                doneEvents[i + 1] = new ManualResetEventSlim(false);
                workers[i] = new BookmarkEventArgs(renderer, identifier, settings, doneEvents[i + 1]);
                // The worker name is a looked-up string followed by the worker index.
                workers[i].DisableTemplate = ClientCollection.FreeControl(30735) + i.ToString();
                workers[i].FreeDomain();
            }
        }

        internal override void FreeDomain()
        {
            for (int i = 0; i < threadCount; i++)
            {
                workers[i].InsertMenu.FreeDomain();
            }
        }

        internal void PublishBitmap()
        {
            for (int i = 0; i < threadCount; i++)
            {
                workers[i].InsertMenu.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void CleanTemplate(PdfRenderNode node, PdfRendererSettings settings)
        {
            for (int i = 0; i < threadCount; i++)
            {
                // Every worker receives the same node, which must be a ViewDictionary, or the cast
                // throws InvalidCastException.
                workers[i].CleanTemplate((ViewDictionary)node);
            }
        }

        internal List<PdfRenderingError> SortDevice()
        {
            // Gathers the non-null errors of all workers, so an empty list means none reported a
            // failure. Call it only after the workers have finished.
            List<PdfRenderingError> errors = new List<PdfRenderingError>();
            for (int i = 0; i < workers.Length; i++)
            {
                if (workers[i].ToggleToolbox != null)
                {
                    errors.Add(workers[i].ToggleToolbox);
                }
            }

            return errors;
        }


    }

    /// <summary>
    /// Runs one render pass on a background thread, records any failure and always signals its
    /// event when finished.
    /// </summary>
    internal class ClientToken
    {
        private Thread thread;
        private LineStack renderer;
        private TeltanexDictionary parent;
        private double scale;
        private Dictionary<string, string> properties;
        private PdfRendererSettings settings;
        private ManualResetEventSlim doneEvent;
        private PdfRenderingError error;

        internal ClientToken(LineStack renderer, TeltanexDictionary parent, double scale, PdfRendererSettings settings, Dictionary<string, string> properties, ManualResetEventSlim doneEvent)
        {
            thread = new Thread(DisableTemplate);
            thread.Name = ClientCollection.FreeControl(30754);
            // As a background thread, it does not keep the process alive.
            thread.IsBackground = true;
            this.renderer = renderer;
            this.parent = parent;
            this.scale = scale;
            this.settings = settings;
            this.properties = properties;
            this.doneEvent = doneEvent;
        }

        internal PdfRenderingError ToggleToolbox
        {
            get
            {
                return error;
            }
        }

        private void DisableTemplate()
        {
            ViewDictionary command;
            try
            {
                // Converts the scale from points (72 per inch) to device pixels, so scale 1 at 144
                // DPI gives a factor of 2.
                renderer.DisposeTextFile(parent.SplitDisk, parent, scale * settings.DpiX / 72, scale * settings.DpiY / 72, settings, properties);
            }
            catch (PdfException ex)
            {
                // A library PdfException is recorded as a generic error and any other exception as
                // unhandled; neither is rethrown, so the steps below still run.
                error = new PdfRenderingError(renderer.FindQueue, PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (Exception ex)
            {
                error = new PdfRenderingError(renderer.FindQueue, PdfRenderingErrorType.UnhandledException, ex.Message);
            }

            // After success or failure, a ParseComplete node goes to the parent's renderer before
            // doneEvent is set. Waiters therefore see the end marker and any error once they are
            // released.
            command = new ViewDictionary(PdfRenderCommand.ParseComplete, null, 999);
            parent.SplitDisk.CleanTemplate(command, settings);
            doneEvent.Set();
        }

        internal void FreeDomain()
        {
            // Starts the thread; a Thread can be started only once, so a second call throws
            // ThreadStateException.
            thread.Start();
        }


    }

    /// <summary>
    /// Pool of reusable render nodes in a thread-safe queue. Each handed-out node carries a count
    /// of threadCount, so it returns to the queue only after that many releases.
    /// </summary>
    internal class DeploymentToken
    {
        private int threadCount;
        private ConcurrentQueue<ViewDictionary> pool;

        internal DeploymentToken(int threadCount)
        {
            pool = new ConcurrentQueue<ViewDictionary>();
            this.threadCount = threadCount;
            // Pre-fills the pool with one node that already has a transform matrix and stroke
            // context.
            ViewDictionary command = new ViewDictionary(PdfRenderCommand.None, this, threadCount);
            command.CTM = new PdfMatrix();
            command.StrokeCtx = new StrokeContext();
            pool.Enqueue(command);
        }

        internal ViewDictionary ReduceDialog(PdfRenderCommand renderCommand)
        {
            ViewDictionary command;
            if (pool.TryDequeue(out command))
            {
                // A reused node keeps its earlier CTM and StrokeCtx objects; only its count and
                // command are reset.
                command.ReduceDialog = threadCount;
            }
            else
            {
                // A new node gets a transform matrix, but a stroke context only in the switch
                // below.
                command = new ViewDictionary(renderCommand, this, threadCount);
                command.CTM = new PdfMatrix();
            }

            command.Command = renderCommand;
            switch (renderCommand)
            {
                // Only the stroke commands need a stroke context, and one is created just when the
                // node does not have one yet.
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.ClipStrokePath:
                    if (command.StrokeCtx == null)
                    {
                        command.StrokeCtx = new StrokeContext();
                    }

                    break;
            }

            return command;
        }

        internal void InsertBookmark(ViewDictionary command)
        {
            pool.Enqueue(command);
        }


    }

    /// <summary>
    /// Compile-time constants; C# copies const values into each caller when it is compiled, so
    /// changing one means rebuilding those callers. keywordsAvailable is the negation of
    /// lastUserData.
    /// </summary>
    internal class EmulatorDesigner
    {
        internal const int keywordsAvailable = -1048576;
        internal const int lastUserData = 1048576;
        internal const double namesCount = 2.220446049250313E-16;
        internal const double handlerCollection = 1.4142135623730951;
        internal const int propStoreHeader = 32;
        internal const float parentData = 3.1415927f;
        internal const int filterID = 17;
        internal const int nodeHeader = 15;
        internal const int nextWrapper = 256;
        internal const int outputInitialized = 8;
        internal const int wrapperEnabled = 256;
        internal const int generator = 255;
        internal const int fontAvailable = 12;
        internal const int lastManager = 4096;
        internal const int nextReason = 4095;
    }
}
