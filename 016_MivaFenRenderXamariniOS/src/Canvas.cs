/*
 * Provides the iOS-side pixel buffers, a stream base and the threading pieces that page rendering
 * writes into. Three surface classes hold pixels as four bytes, one packed int, or a
 * gray-plus-alpha byte pair per pixel. Each allocates its buffer from the bounds it is given and
 * can copy out a sub-rectangle, clear itself and write its pixels to a Stream; the two
 * four-channel classes also reorder channels. ComponentHelper splits a page's bounds into tiles
 * and gives each tile its own PdfTileRenderer, cloned graphic renderer and wait handle.
 * ToolboxSite runs one page render on a background thread, records any failure and signals a ready
 * event, while TemplateTable pools WindowEditor canvases through a concurrent queue.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using System.Threading;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering.Core;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
    //BITMAP RGBA BYTE
    internal class MethodTree : PdfByteRenderingSurface
    {
        /// <summary>
        /// Chains to the four-argument constructor with the origin at 0,0, so Bounds runs from
        /// (0,0) to (width,height).
        /// </summary>
        internal MethodTree(int width, int height) : this(0, 0, width, height) {}

        /// <summary>
        /// A zero size gives a zero-length buffer and empty bounds; a buffer can later be supplied
        /// through UnregisterBitmap.
        /// </summary>
        internal MethodTree()
        {
            ResolveLine(0, 0, 0, 0);
        }

        internal MethodTree(int x, int y, int width, int height)
        {
            ResolveLine(x, y, width, height);
        }

        /// <summary>
        /// Allocates four bytes per pixel and resets the surface to the given rectangle; any
        /// previous buffer is replaced, not resized. Example: width 100 and height 50 give 20000
        /// bytes and Bounds (x, y)-(x+100, y+50).
        /// </summary>
        internal override void ResolveLine(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;

            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        /// <summary>
        /// Creates one ActivatorOptions per scan line, each bound to this surface, replacing any
        /// earlier array.
        /// </summary>
        internal override void ReduceOptions(int scanLinesCount)
        {
            handlerHandle = new ActivatorOptions[scanLinesCount];

            for (int i = 0; i < scanLinesCount; i++)
            {
                handlerHandle[i] = new ActivatorOptions(this);
            }
        }

        public override void ConvertFromRgba()
        {
            // Rotates every 4-byte pixel right by one: [p0,p1,p2,p3] becomes [p3,p0,p1,p2], so the
            // last byte moves to the front, where the second pass below reads it as alpha.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                byte tmp = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = tmp;
            }

            // When BatchBuildProcess is set, a second pass flattens each pixel onto white and
            // makes it opaque.
            if (BatchBuildProcess)
            {
                byte r, g, b, alpha;
                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    alpha = bitmap[i];
                    if (alpha >= 0xFF)
                    {
                        continue;
                    }

                    // Fully transparent pixels become opaque white; the blend below would give the
                    // same result, since c = 256*255 = 65280 and 65280 >> 8 = 255.
                    if (alpha == 0)
                    {
                        bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 0xFF;
                        continue;
                    }

                    r = bitmap[i + 1];
                    g = bitmap[i + 2];
                    b = bitmap[i + 3];
                    // c is the white contribution, (256 - alpha) * 255, in 8.8 fixed point, and
                    // each channel becomes (alpha*channel + c) >> 8. Example: alpha 128 and r 0
                    // give c = 32640 and r = 32640 >> 8 = 127; alpha 128 and r 255 give (32640 +
                    // 32640) >> 8 = 255.
                    int c = ((0x100 - alpha) * 0xFF);

                    r = (byte)((((alpha) * r + c) >> 8) & 0xFF);
                    g = (byte)((((alpha) * g + c) >> 8) & 0xFF);
                    b = (byte)((((alpha) * b + c) >> 8) & 0xFF);
                    // Alpha is forced to 0xFF because the colour now already includes the white
                    // background.
                    bitmap[i] = 0xFF;
                    bitmap[i + 1] = r;
                    bitmap[i + 2] = g;
                    bitmap[i + 3] = b;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            MethodTree newBitmap = new MethodTree(x, y, width, height);
            if (copyData)
            {
                // Each row copies width*4 bytes. The source index converts the absolute (x, y) to
                // this surface's local row and column, using Width as the row stride. Example:
                // Bounds starting at (10, 20), Width 100, and a request at x 15, y 25 make row 0
                // start at ((5*100)+5)*4 = 2020. The rectangle must lie inside this surface, or
                // Array.Copy throws.
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bitmap, (((y - Bounds.Y1 + i) * Width) + (x - Bounds.X1)) * 4, newBitmap.bitmap, (i * width) * 4, width * 4);
                }
            }

            return newBitmap;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes r, g, b, a into each pixel's four bytes in that order, with no reordering, so
            // the caller's argument order decides the stored layout.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        /// <summary>
        /// Writes the surface row by row through one reused line buffer and moves each pixel's
        /// first byte to the end: [p0,p1,p2,p3] becomes [p1,p2,p3,p0], which is the reverse of the
        /// first rotation in ConvertFromRgba.
        /// </summary>
        internal override void ToggleDatabase(Stream stream)
        {
            var pos = 0;
            var line = new byte[4 * Width];
            for (var y = 0; y < Height; y++)
            {
                pos = (4 * y * Width);
                for (var x = 0; x < Width; x++)
                {
                    line[4 * x] = bitmap[pos + 1];
                    line[4 * x + 1] = bitmap[pos + 2];
                    line[4 * x + 2] = bitmap[pos + 3];
                    line[4 * x + 3] = bitmap[pos];

                    pos += 4;
                }

                stream.Write(line, 0, line.Length);
            }
        }

        /// <summary>
        /// True when the current buffer can hold width*height pixels at 4 bytes each; a larger
        /// buffer also passes.
        /// </summary>
        internal override bool QuoteDockingPane(int width, int height)
        {
            return (width * height * 4) <= bitmap.Length;
        }

        /// <summary>
        /// The object must be a byte[], or the cast throws InvalidCastException; Bounds is not
        /// changed here.
        /// </summary>
        internal override void UnregisterBitmap(object data)
        {
            bitmap = (byte[])data;
        }

        /// <summary>
        /// Copies row y, counted from 0 within the surface, into buffer at offset, then rotates
        /// each pixel left by one byte, as ToggleDatabase does. The copy is one full row of
        /// Bounds.Width*4 bytes, so buffer needs that much room from offset.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            var lineStride = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * lineStride, buffer, offset, lineStride);
            byte tmp;
            for (int i = offset; i < lineStride + offset; i += 4)
            {
                tmp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = tmp;
            }
        }
    }

    //BITMAP ARGB INT
    internal class SymbolConverter : PdfIntRenderingSurface
    {
        internal SymbolConverter(int width, int height) : this(0, 0, width, height) {}

        internal SymbolConverter()
        {
            ResolveLine(0, 0, 0, 0);
        }

        internal SymbolConverter(int x, int y, int width, int height)
        {
            ResolveLine(x, y, width, height);
        }

        /// <summary>
        /// Wraps the caller's array by reference, without copying it, so the surface and the caller
        /// see the same pixels.
        /// </summary>
        internal SymbolConverter(int[] data, int x, int y, int width, int height)
        {
            CopyFile(data, x, y, width, height);
        }

        /// <summary>
        /// Passes a null array so that CopyFile allocates width*height ints.
        /// </summary>
        internal override void ResolveLine(int x, int y, int width, int height)
        {
            CopyFile(null, x, y, width, height);
        }

        /// <summary>
        /// Uses existdata as the pixel buffer when it is given and otherwise allocates one int per
        /// pixel; a supplied array must hold at least width*height ints.
        /// </summary>
        internal void CopyFile(int[] existdata, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = existdata;
            if (existdata == null)
            {
                bitmap = new int[width * height];
            }
            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;

            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        /// <summary>
        /// Converts each packed int from ARGB (alpha in bits 24-31, as Clear writes it) to the
        /// byte-reversed layout B,G,R,A from high to low bits, with alpha in the low byte. With
        /// BatchBuildProcess set, it also flattens each pixel onto white, like
        /// MethodTree.ConvertFromRgba.
        /// </summary>
        internal override void ExtractMemory()
        {
            byte alpha;
            byte r;
            byte g;
            byte b;

            if (BatchBuildProcess)
            {
                for (var i = 0; i < bitmap.Length; i++)
                {
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)(bitmap[i] & 0xFF);
                    // The byte cast keeps only bits 24-31, so the sign extension that shifting a
                    // negative int causes does not matter.
                    alpha = (byte)(bitmap[i] >> 24);

                    if (alpha >= 0xFF)
                    {
                        bitmap[i] = (b << 24) + (g << 16) + (r << 8) + alpha;
                        continue;
                    }

                    if (alpha == 0)
                    {
                        // Fully transparent pixels become opaque white; four 0xFF bytes make the
                        // int -1.
                        bitmap[i] = (0xFF << 24) + (0xFF << 16) + (0xFF << 8) + 0xFF;
                        continue;
                    }

                    // Uses the same 8.8 fixed-point blend with white as MethodTree. Example: alpha
                    // 64 and r 100 give fug = 192*255 = 48960 and r = (6400 + 48960) >> 8 = 216.
                    int fug = ((0x100 - alpha) * 0xFF);
                    r = (byte)((((alpha) * r + fug) >> 8) & 0xFF);
                    g = (byte)((((alpha) * g + fug) >> 8) & 0xFF);
                    b = (byte)((((alpha) * b + fug) >> 8) & 0xFF);

                    // Shifting b into the top byte sets the sign bit when b is 128 or more. Shifts
                    // never raise overflow and the four bytes do not overlap, so the sum is
                    // exactly the intended bit pattern.
                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + 0xFF;
                }
            }
            else
            {
                // Without BatchBuildProcess, pixels keep their alpha and are only byte-reversed.
                for (var i = 0; i < bitmap.Length; i++)
                {
                    alpha = (byte)((bitmap[i] >> 24) & 0xFF);
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)(bitmap[i] & 0xFF);

                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + alpha;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            SymbolConverter surd = new SymbolConverter(x, y, width, height);
            if (copyData)
            {
                // Indices here count ints, one per pixel, so there is no factor of 4, unlike the
                // byte surface.
                for (int i = 0; i < height; i++)
                {
                    Array.Copy((bitmap), ((y - Bounds.Y1 + i) * Width) + (x - Bounds.X1), (surd.bitmap), (i * width), width);
                }
            }

            return surd;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs the channels as ARGB with alpha in the top byte, the layout ExtractMemory
            // expects as its input.
            int data = (a << 24) + (r << 16) + (g << 8) + b;
            for (var i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = data;
            }
        }

        internal override void ToggleDatabase(Stream stream)
        {
            // Streams chunks of up to 8192 pixels through a 32768-byte buffer, exactly 4 bytes per
            // pixel. Example: 20000 pixels go out as 8192, 8192 and 3616. An empty bitmap writes
            // nothing.
            int chunk = Math.Min(8192, bitmap.Length);
            int remaining = bitmap.Length;
            int source = 0;
            int target = 0;
            byte[] buffer = new byte[32768];

            while (remaining > 0)
            {
                target = 0;
                for (int i = 0; i < chunk; i++)
                {
                    // Bytes are written from bits 8-15, 16-23 and 24-31, then bits 0-7; for the
                    // layout ExtractMemory produces (B,G,R,A from high to low bits), that order is
                    // R, G, B, A.
                    buffer[target * 4] = (byte)((bitmap[source] >> 8) & 0xFF);
                    buffer[target * 4 + 1] = (byte)((bitmap[source] >> 16) & 0xFF);
                    buffer[target * 4 + 2] = (byte)((bitmap[source] >> 24) & 0xFF);
                    buffer[target * 4 + 3] = (byte)(bitmap[source] & 0xFF);
                    source++;
                    target++;
                }

                stream.Write(buffer, 0, target * 4);
                remaining -= chunk;
                chunk = Math.Min(8192, remaining);
            }
        }

        /// <summary>
        /// Counts ints, one per pixel, so there is no factor of 4 here.
        /// </summary>
        internal override bool QuoteDockingPane(int width, int height)
        {
            return (width * height) <= bitmap.Length;
        }

        /// <summary>
        /// The object must be an int[], or the cast throws InvalidCastException.
        /// </summary>
        internal override void UnregisterBitmap(object data)
        {
            bitmap = (int[])data;
        }

        /// <summary>
        /// Buffer.BlockCopy works in bytes, so the int array's raw bytes are copied in memory
        /// order, and y*lineStride is a byte offset to row y. Each copied 4-byte group is then
        /// rotated left by one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            var lineStride = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * lineStride, buffer, offset, lineStride);
            byte tmp;
            for (int i = offset; i < lineStride + offset; i += 4)
            {
                tmp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = tmp;
            }
        }
    }

    //BITMAP GRAY8ALPHA BYTE
    internal class ActionToken : PdfByteRenderingSurface
    {
        /// <summary>
        /// Only this constructor sets hasAlphaChannel; ResolveLine does not, so the other
        /// constructors leave it as the base class has it.
        /// </summary>
        internal ActionToken(int width, int height) : this(0, 0, width, height)
        {
            hasAlphaChannel = true;
        }

        internal ActionToken()
        {
            ResolveLine(0, 0, 0, 0);
        }

        internal ActionToken(int x, int y, int width, int height)
        {
            ResolveLine(x, y, width, height);
        }

        /// <summary>
        /// Two bytes per pixel, with gray at even indices and alpha at odd ones. Example: 10x10
        /// pixels give 200 bytes.
        /// </summary>
        internal override void ResolveLine(int x, int y, int width, int height)
        {
            bitmap = new byte[width * height * 2];

            channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;

            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        /// <summary>
        /// Creates one NetworkEventArgs per scan line, each bound to this surface.
        /// </summary>
        internal override void ReduceOptions(int scanLinesCount)
        {
            handlerHandle = new NetworkEventArgs[scanLinesCount];

            for (int i = 0; i < scanLinesCount; i++)
            {
                handlerHandle[i] = new NetworkEventArgs(this);
            }
        }

        /// <summary>
        /// Averages the colour's R, G and B into one gray value and writes it into every pixel
        /// whose alpha byte is nonzero, so partly transparent pixels count too; alpha is left
        /// unchanged and the top byte of argb is ignored. Example: 0x00FF8000 gives (255 + 128 + 0)
        /// / 3 = 127.
        /// </summary>
        public override void SetColorForOpaquePixels(int argb)
        {
            var r = (byte)((argb >> 16) & 0xFF);
            var g = (byte)((argb >> 8) & 0xFF);
            var b = (byte)(argb & 0xFF);

            var grayColor = (byte)(((r + g + b) / 3) & 0xFF);
            // Walks Width*Height*2 bytes, so the buffer must be at least that long.
            for (int i = 0; i < Width * Height * 2; i += 2)
            {
                if (bitmap[i + 1] != 0)
                {
                    bitmap[i] = grayColor;
                }
            }
        }

        internal override void HideView()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ActionToken newBitmap = new ActionToken(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bitmap, (((y - Bounds.Y1 + i) * Width) + (x - Bounds.X1)) * 2, newBitmap.bitmap, (i * width) * 2, width * 2);
                }
            }

            return newBitmap;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Uses integer division, so 10, 20 and 31 give 61 / 3 = 20; the result never exceeds
            // 255, so the cast loses nothing.
            var gray = (byte)((r + g + b) / 3);

            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = gray;
                bitmap[i + 1] = a;
            }
        }

        internal override void ToggleDatabase(Stream stream)
        {
            // Writes the gray/alpha pairs as stored, with no reordering: Width*Height*2 bytes from
            // the start of the buffer.
            stream.Write(bitmap, 0, Width * Height * 2);
        }

        internal override bool QuoteDockingPane(int width, int height)
        {
            // Checks for two bytes per pixel.
            return (width * height * 2) <= bitmap.Length;
        }

        /// <summary>
        /// Scales each alpha byte as (255 + old*alpha) &gt;&gt; 8 and leaves the gray bytes
        /// untouched. Example: old 200 and alpha 128 give (255 + 25600) &gt;&gt; 8 = 100; old 255
        /// and alpha 255 give 255; an old value of 0 stays 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i + 1] = (byte)((0xFF + (bitmap[i + 1] * alpha)) >> 8);
            }
        }
    }

    //EMPTY STREAM
    internal abstract class DialogLoader : PdfStream
    {
        /// <summary>
        /// Holds the surface this stream was built over, returned by DetachTeltanex.
        /// </summary>
        protected PdfRenderingSurface _pictureCache;
        /// <summary>
        /// Nothing in this class assigns _length, so it stays 0 unless a derived class sets it.
        /// </summary>
        protected long _length;
        /// <summary>
        /// Seek keeps this value within 0.._length.
        /// </summary>
        protected long _position;

        internal DialogLoader(PdfRenderingSurface bitmap)
        {
            _pictureCache = bitmap;
            _position = 0;
        }

        internal PdfRenderingSurface DetachTeltanex
        {
            get { return _pictureCache; }
        }

        public override long Length
        {
            get { return _length; }
        }

        public override long Position
        {
            get { return _position; }
            // Setting Position has no effect while _length is 0. Otherwise a value above _length
            // is clamped to _length, but a negative value is stored as given, unlike in Seek.
            set
            {
                if (_length > 0)
                {
                    _position = (value > _length) ? _length : value;
                }
            }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        /// <summary>
        /// Returns -1, the end-of-stream value, whatever the position.
        /// </summary>
        public override int ReadByte()
        {
            return -1;
        }

        /// <summary>
        /// Drops writes without error, matching CanWrite being false.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
        }

        public override void WriteByte(byte value)
        {
        }

        /// <summary>
        /// Ignored; only _length decides the reported Length.
        /// </summary>
        public override void SetLength(long value)
        {
        }

        public override void Flush()
        {
        }

        /// <summary>
        /// The result is clamped to the range 0 to _length. SeekOrigin.End adds offset to
        /// _length, so a negative offset moves back toward the start.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            // Example: with _length 100 and position 80, Seek(50, Current) gives 130, which is
            // clamped to 100, and Seek(-10, End) gives 90. An origin outside the three cases
            // leaves the position as it was before clamping.
            switch (origin)
            {
                case SeekOrigin.Begin:
                    _position = offset;
                    break;
                case SeekOrigin.Current:
                    _position += offset;
                    break;
                case SeekOrigin.End:
                    _position = _length + offset;
                    break;
            }

            if (_position < 0)
            {
                _position = 0;
            }

            if (_position > _length)
            {
                _position = _length;
            }

            return _position;
        }


        /// <summary>
        /// Like ReadByte, reports the end of data with -1 and does not move the position.
        /// </summary>
        public override int Peek()
        {
            return -1;
        }
    }

    internal class ComponentHelper : PdfTileRenderer
    {
        /// <summary>
        /// Holds the pageindex constructor argument, which is passed to each PackageDictionary.
        /// </summary>
        private int m_numTile;
        /// <summary>
        /// Holds the tile count; the AttachControl parameter of the same name hides this field,
        /// which is why that method writes this.renderSettings.
        /// </summary>
        private int renderSettings;
        private PackageDictionary[] m_renderers;
        /// <summary>
        /// This array is shared with the caller; AttachControl fills slots 1 to the tile count and
        /// leaves slot 0 alone.
        /// </summary>
        private ManualResetEventSlim[] m_waitHandles;

        internal ComponentHelper(int pageindex, int toBeRenderedTiles, IGraphicRenderer renderer, ManualResetEventSlim[] waitHandles)
            : base(0, toBeRenderedTiles)
        {
            m_numTile = pageindex;
            renderSettings = toBeRenderedTiles;
            graphicRenderer = renderer;
            m_waitHandles = waitHandles;
        }

        /// <summary>
        /// Must run before UncheckImage, ReduceOptions, HideView and ExtractMemory, since all of
        /// them index m_renderers.
        /// </summary>
        internal override void AttachControl(PdfRenderingSurface bitmap, BoundingBox fullBbox, BoundingBox bbox, PdfStandardRectangle mediabox, PdfRendererSettings renderSettings, int canvasState, double cropheight)
        {
            if (graphicRenderer == null)
            {
                graphicRenderer = new OptionsFactory(this.renderSettings, renderSettings);
            }

            // Moves the full box to the origin and keeps its size, so X2 and Y2 become width and
            // height. Example: (50,60)-(250,160) becomes (0,0)-(200,100).
            fullBbox.X2 = fullBbox.X2 - fullBbox.X1;
            fullBbox.Y2 = fullBbox.Y2 - fullBbox.Y1;
            fullBbox.X1 = 0;
            fullBbox.Y1 = 0;
            bitmap.Bounds = fullBbox;

            // A single tile uses the whole box unsplit; otherwise Split must return at least as
            // many boxes as there are tiles, because tiles[i] is read for each i.
            var tiles = (this.renderSettings > 1) ? fullBbox.Split(this.renderSettings) : new BoundingBox[] { fullBbox };
            m_renderers = new PackageDictionary[this.renderSettings];
            for (int i = 0; i < this.renderSettings; i++)
            {
                // Each tile gets its own renderer and its own clone of the graphic renderer, so no
                // two tiles share a renderer instance.
                var renderer = new PdfTileRenderer(i, this.renderSettings, renderSettings.EnableRenderingCache);

                renderer.GraphicRenderer = graphicRenderer.Clone() as IGraphicRenderer;
                renderer.AttachControl(bitmap, fullBbox, tiles[i], mediabox, renderSettings, canvasState, cropheight);

                // Slot i+1 gets a new unsignalled event; waitHandles needs a length of at least
                // the tile count plus one, or this line throws IndexOutOfRangeException.
                m_waitHandles[i + 1] = new ManualResetEventSlim(false);
                m_renderers[i] = new PackageDictionary(renderer, m_numTile, renderSettings, m_waitHandles[i + 1]);
                // Each tile's value differs only by the appended index i.
                m_renderers[i].AttachControl = FileResolver.TestAction(30735) + i;
                m_renderers[i].UncheckImage();
            }
        }

        internal override void UncheckImage()
        {
            for (int i = 0; i < renderSettings; i++)
            {
                m_renderers[i].EnableComponent.UncheckImage();
            }
        }

        /// <summary>
        /// Runs PostProcessRenderingSurface on each tile's cloned graphic renderer, in tile order.
        /// </summary>
        internal void ReduceOptions()
        {
            for (int i = 0; i < renderSettings; i++)
            {
                m_renderers[i].EnableComponent.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        /// <summary>
        /// Passes the same node to every tile; the cast throws InvalidCastException if surface is
        /// not a WindowEditor.
        /// </summary>
        internal override void HideView(PdfRenderNode surface, PdfRendererSettings rs)
        {
            for (int i = 0; i < renderSettings; i++)
            {
                m_renderers[i].HideView((WindowEditor)surface);
            }
        }

        /// <summary>
        /// Returns the non-null ChangeIcon errors in tile order; an empty list means no tile
        /// reported an error.
        /// </summary>
        internal List<PdfRenderingError> ExtractMemory()
        {
            var errors = new List<PdfRenderingError>();
            for (int i = 0; i < m_renderers.Length; i++)
            {
                if (m_renderers[i].ChangeIcon != null)
                {
                    errors.Add(m_renderers[i].ChangeIcon);
                }
            }

            return errors;
        }
    }

    internal class ToolboxSite
    {
        /// <summary>
        /// Created in the constructor and started by UncheckImage; a Thread can be started only
        /// once, so a second UncheckImage call throws ThreadStateException.
        /// </summary>
        private Thread m_thread;
        private ManualResetEventSlim m_readyEvent;
        /// <summary>
        /// RenderPage writes this before it sets the ready event, so ChangeIcon should be read only
        /// after waiting on that event.
        /// </summary>
        private PdfRenderingError m_error;
        private DirectoryDesigner m_document;
        private VectorService m_page;
        private double m_scale;
        private Dictionary<string, string> m_password;
        private PdfRendererSettings m_renderSettings;

        /// <summary>
        /// Creates the thread but does not start it; IsBackground means the thread will not keep
        /// the process alive.
        /// </summary>
        internal ToolboxSite(DirectoryDesigner document, VectorService page, double scale, PdfRendererSettings renderSettings, Dictionary<string, string> password, ManualResetEventSlim readyEvent)
        {
            m_thread = new Thread(RenderPage);
            m_thread.Name = FileResolver.TestAction(30754);
            m_thread.IsBackground = true;
            m_document = document;
            m_page = page;
            m_scale = scale;
            m_renderSettings = renderSettings;
            m_password = password;
            m_readyEvent = readyEvent;
        }

        internal PdfRenderingError ChangeIcon
        {
            get { return m_error; }
        }

        private void RenderPage()
        {
            WindowEditor bitmap;
            try
            {
                // The per-axis scale converts PDF points, at 72 per inch, to the target DPI: scale
                // 1 with DpiX 144 gives 2.0, and scale 0.5 with DpiX 72 gives 0.5.
                m_document.DetachProcess(m_page.AddWindow, m_page, m_scale * m_renderSettings.DpiX / 72d, m_scale * m_renderSettings.DpiY / 72d, m_renderSettings, m_password);
            }
            catch (PdfException pe)
            {
                // PDF errors are recorded as GenericError and any other exception as
                // UnhandledException; both are caught, so the completion steps below still run.
                m_error = new PdfRenderingError(m_document.BatchBuildProcess, PdfRenderingErrorType.GenericError, pe.Message);
            }
            catch (Exception e)
            {
                m_error = new PdfRenderingError(m_document.BatchBuildProcess, PdfRenderingErrorType.UnhandledException, e.Message);
            }

            // Runs whether or not rendering failed, sending a ParseComplete canvas to the page's
            // AddWindow before the signal.
            bitmap = new WindowEditor(PdfRenderCommand.ParseComplete, null, 999);

            m_page.AddWindow.HideView(bitmap, m_renderSettings);

            // Set last, after m_error and the ParseComplete canvas, so a waiter observes both.
            m_readyEvent.Set();
        }

        internal void UncheckImage()
        {
            m_thread.Start();
        }
    }

    internal class TemplateTable
    {
        /// <summary>
        /// This value is stamped on every canvas handed out; it comes from the constructor's
        /// toBeRenderedTiles.
        /// </summary>
        int m_numTile;
        /// <summary>
        /// A ConcurrentQueue lets concurrent callers take and return canvases without extra
        /// locking.
        /// </summary>
        ConcurrentQueue<WindowEditor> m_renderersPool;

        /// <summary>
        /// Seeds the pool with one canvas that already has a new PdfMatrix and an empty
        /// StrokeContext.
        /// </summary>
        internal TemplateTable(int toBeRenderedTiles)
        {
            m_renderersPool = new ConcurrentQueue<WindowEditor>();
            m_numTile = toBeRenderedTiles;

            var canvasSpec = new WindowEditor(PdfRenderCommand.None, this, toBeRenderedTiles);
            canvasSpec.CTM = new PdfMatrix();
            canvasSpec.StrokeCtx = new StrokeContext { };
            m_renderersPool.Enqueue(canvasSpec);
        }

        /// <summary>
        /// Reuses a pooled canvas when one is available and otherwise builds one with a new
        /// PdfMatrix; either way Command is set to renderCmd. A reused canvas keeps its earlier CTM
        /// and StrokeCtx, since nothing here resets them.
        /// </summary>
        internal WindowEditor EnableDialog(PdfRenderCommand renderCmd)
        {
            WindowEditor bitmapCanvas;
            if (m_renderersPool.TryDequeue(out bitmapCanvas))
            {
                bitmapCanvas.EnableDialog = m_numTile;
            }
            else
            {
                bitmapCanvas = new WindowEditor(renderCmd, this, m_numTile);
                bitmapCanvas.CTM = new PdfMatrix();
            }

            bitmapCanvas.Command = renderCmd;
            // The stroking commands need a StrokeContext, and one is created only when the canvas
            // has none, so a pooled canvas keeps its existing context.
            switch (renderCmd)
            {
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.ClipStrokePath:
                    if (bitmapCanvas.StrokeCtx == null)
                    {
                        bitmapCanvas.StrokeCtx = new StrokeContext();
                    }
                    break;
            }

            return bitmapCanvas;
        }

        /// <summary>
        /// Each canvas should be returned once; the queue does not detect duplicates, so a canvas
        /// returned twice could be handed to two callers.
        /// </summary>
        internal void SaveMenu(WindowEditor bitmap)
        {
            m_renderersPool.Enqueue(bitmap);
        }
    }
}
