/*
 * Exposes rendered black-and-white bitmaps as read-only seekable streams and spreads tile
 * rendering of one page across several worker renderers. The stream types share a base that tracks
 * a length and a position. Derived readers copy bytes straight from the surface's single buffer or
 * its array of strips. WriteTo drains from the current position in 64 KB reads and then restores
 * it. The top renderer normalizes the page bounds, splits them into one tile per thread, and gives
 * each worker its own tile renderer and completion event; render nodes carry a counter whose last
 * atomic decrement hands the node back to its loader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class ActionManager : GroupCollection
    {
        internal ActionManager(PdfBlackWhiteRenderingSurface surface)
            : base(surface)
        {
            // Rows are padded to whole bytes at one bit per pixel; a 10-pixel-wide, 3-row surface
            // gives ((10+7)/8)*3 = 6 bytes.
            totalLength = ((surface.Width + 7) / 8) * surface.Height;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0 at the end and for an empty surface; WriteTo treats a short read as the
            // end of data.
            if (totalLength == 0 || position == totalLength)
            {
                return 0;
            }

            int countEx = (int)Math.Min(totalLength - position, count);

            Array.Copy(((PdfBlackWhiteRenderingSurface)surface).Bitmap, (int)position, buffer, offset, countEx);
            position += countEx;

            return countEx;
        }
    }

    internal class FormHelper : GroupCollection
    {
        /// <summary>
        /// Bytes per strip; it must be set through DetachPlugin before Read, which divides by it.
        /// </summary>
        private int stripLength;

        internal FormHelper(PdfBlackWhiteStripRenderingSurface surface)
            : base(surface)
        {
            totalLength = ((surface.Width + 7) / 8) * surface.Height;
        }

        internal int DetachPlugin
        {
            get
            {
                return stripLength;
            }
            set
            {
                stripLength = value;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (totalLength == 0 || position == totalLength)
            {
                return 0;
            }

            int countEx = (int)Math.Min(totalLength - position, count);

            byte[][] bitmapBuffer = ((PdfBlackWhiteStripRenderingSurface)surface).Bitmap;
            // Locates the strip holding the current position and the offset inside it; with
            // stripLength 100, position 250 and count 120, reading starts at strip 2, offset 50.
            int i = (int)(position / stripLength);
            int size = (int)(position % stripLength);

            position += countEx;

            int length;
            int remaining = countEx;
            // Copies across strip boundaries: in that example 50 bytes come from strip 2 and 70
            // from strip 3. remaining drops by the strip's whole remainder each pass, so after the
            // final partial piece it reaches zero or below (70-100 = -30) and the loop ends.
            while (remaining > 0)
            {
                length = Math.Min(remaining, stripLength - size);
                Array.Copy(bitmapBuffer[i], size, buffer, offset, length);
                remaining -= stripLength - size;
                i++;
                size = 0;
                offset += length;
            }

            return countEx;
        }
    }

    internal abstract class GroupCollection : OutlineDictionary
    {
        internal GroupCollection(PdfRenderingSurface surface) : base(surface) { }

        public override void WriteTo(Stream stream)
        {
            // Stops at the first read shorter than 64 KB. When the data ends exactly on a chunk
            // boundary, one extra Read returns 0 and a zero-length Write follows.
            byte[] buffer = new byte[65536];

            int length = buffer.Length;

            long pos = Position;

            while (length == buffer.Length)
            {
                length = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, length);
            }

            // Restores the position so writing does not consume the stream; the setter ignores
            // this when totalLength is 0.
            Position = pos;
        }
    }

    internal abstract class OutlineDictionary : PdfStream
    {
        protected PdfRenderingSurface surface;
        protected long totalLength, position;

        internal OutlineDictionary(PdfRenderingSurface surface)
        {
            this.surface = surface;
            position = 0;
        }

        internal PdfRenderingSurface SearchCondition
        {
            get
            {
                return surface;
            }
        }

        public override long Length
        {
            get
            {
                return totalLength;
            }
        }

        public override long Position
        {
            get
            {
                return position;
            }
            set
            {
                // Clamps only above totalLength, so unlike Seek a negative value is stored as
                // given; when totalLength is 0 the set is ignored.
                if (totalLength > 0)
                {
                    position = value > totalLength ? totalLength : value;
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

        /// <summary>
        /// Single-byte reads always report end of stream; data comes only through Read(byte[], int,
        /// int).
        /// </summary>
        public override int ReadByte()
        {
            return -1;
        }
        /// <summary>
        /// Write, WriteByte, SetLength and Flush do nothing, matching CanWrite being false.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
        }
        public override void WriteByte(byte value)
        {
        }

        public override void SetLength(long value)
        { }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    position = offset;
                    break;
                case SeekOrigin.Current:
                    position += offset;
                    break;
                case SeekOrigin.End:
                    position = totalLength + offset;
                    break;
            }

            // Clamps the result to [0, totalLength], so seeking past either end lands on that end.
            if (position < 0)
            {
                position = 0;
            }

            if (position > totalLength)
            {
                position = totalLength;
            }

            return position;
        }

        public override int Peek()
        {
            return -1;
        }
    }

    internal class NodeToken : ActivatorContext
    {
        /// <summary>
        /// Created with the render thread count from settings; ToggleBuilder delegates node
        /// creation to it.
        /// </summary>
        private AssistantLoader nodePool;

        internal NodeToken(PdfTileRenderer renderer, PdfRendererSettings settings) : base(renderer, settings)
        {
            nodePool = new AssistantLoader(settings.RenderThreadCount);
        }

        internal override PdfRenderNode ToggleBuilder(PdfRenderCommand command)
        {
            return nodePool.UnregisterPane(command);
        }
    }

    internal class ActivatorTable : PdfRenderNode
    {
        private AssistantLoader loader;
        /// <summary>
        /// Number of DisposeMemory calls still needed before the node is handed back to its loader;
        /// the setter is a plain write, while the decrement is atomic.
        /// </summary>
        private int pendingCount;

        internal ActivatorTable(PdfRenderCommand command, AssistantLoader loader, int count)
            : base(command)
        {
            this.loader = loader;
            this.pendingCount = count;
        }

        internal int UnregisterPane
        {
            get
            {
                return pendingCount;
            }
            set
            {
                pendingCount = value;
            }
        }

        internal void DisposeMemory()
        {
            // Interlocked.Decrement lets exactly one caller see zero, so the node goes back to the
            // loader once even when threads finish together.
            if (Interlocked.Decrement(ref pendingCount) == 0)
            {
                loader.DisposeMemory(this);
            }
        }
    }

    internal class DriveToken : PdfTileRenderer
    {
        private int ownerIndex;
        private int threadCount;
        private EmulatorSet[] workers;
        /// <summary>
        /// Shared with the caller; slots 1..threadCount are filled here, one per worker, so the
        /// array needs threadCount+1 entries, and this class never touches slot 0.
        /// </summary>
        private ManualResetEventSlim[] doneEvents;

        internal DriveToken(int index, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] events)
            : base(0, threadCount)
        {
            ownerIndex = index;
            this.threadCount = threadCount;
            graphicRenderer = renderer;
            doneEvents = events;
        }

        internal override void AddPackage(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox tileBounds, PdfStandardRectangle rectangle,
                                              PdfRendererSettings settings, int mode, double scale)
        {
            // A renderer passed to the constructor is kept; otherwise one is created from the
            // thread count and settings.
            if (graphicRenderer == null)
            {
                graphicRenderer = new PackageDesigner(this.threadCount, settings);
            }

            // Moves the bounds to the origin while keeping their size: (100,50)-(700,850) becomes
            // (0,0)-(600,800). X2 and Y2 must be updated before X1 and Y1 are zeroed.
            bounds.X2 = bounds.X2 - bounds.X1;
            bounds.Y2 = bounds.Y2 - bounds.Y1;
            bounds.X1 = 0;
            bounds.Y1 = 0;

            surface.Bounds = bounds;

            // One tile per worker; a single thread renders the whole bounds.
            BoundingBox[] tiles = this.threadCount > 1 ? bounds.Split(this.threadCount) : new BoundingBox[] { bounds };

            workers = new EmulatorSet[this.threadCount];

            for (int i = 0; i < this.threadCount; i++)
            {
                // Each worker gets a new tile renderer, a Clone of the graphic renderer, the full
                // bounds plus its own tile, and a fresh unset event in slot i+1.
                PdfTileRenderer pageRenderer = new PdfTileRenderer(i, this.threadCount, settings.EnableRenderingCache);
                pageRenderer.GraphicRenderer = graphicRenderer.Clone();
                pageRenderer.AddPackage(surface, bounds, tiles[i], rectangle, settings, mode, scale);
                doneEvents[i + 1] = new ManualResetEventSlim(false);
                workers[i] = new EmulatorSet(pageRenderer, this.ownerIndex, settings, doneEvents[i + 1]);
                // Labels each worker with a string from StubSettings followed by its index.
                workers[i].AddPackage = StubSettings.RegisterTemplate(31704) + i.ToString();
                workers[i].PublishTreeNode();
            }
        }

        /// <summary>
        /// Requires AddPackage to have run first, since workers stays null until then.
        /// </summary>
        internal override void PublishTreeNode()
        {
            for (int i = 0; i < threadCount; i++)
            {
                workers[i].QuoteEmulator.PublishTreeNode();
            }
        }

        internal void CloneView()
        {
            for (int i = 0; i < threadCount; i++)
            {
                // Runs PostProcessRenderingSurface on each worker's graphic renderer.
                workers[i].QuoteEmulator.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void IncreaseFile(PdfRenderNode node, PdfRendererSettings settings)
        {
            for (int i = 0; i < this.threadCount; i++)
            {
                // Every worker receives the same node, which must be an ActivatorTable or the cast
                // throws InvalidCastException.
                workers[i].IncreaseFile((ActivatorTable)node);
            }
        }

        internal List<PdfRenderingError> UncheckPage()
        {
            // Gathers each worker's non-null ClearView error; an empty list means no worker
            // reported one.
            List<PdfRenderingError> errors = new List<PdfRenderingError>();
            for (int i = 0; i < workers.Length; i++)
            {
                if (workers[i].ClearView != null)
                {
                    errors.Add(workers[i].ClearView);
                }
            }
            return errors;
        }
    }
}
