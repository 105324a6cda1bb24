/*
 * Provides pixel surfaces and helpers for a tiled page renderer. Three surfaces store pixels as
 * four bytes each, one packed int each, or gray-plus-alpha byte pairs in rows. Each surface can
 * allocate or adopt a buffer, clear it, and copy a sub-rectangle into a new surface; the byte and
 * int surfaces also write their pixels out four bytes each. A read-only seekable stream type wraps
 * a surface and copies its remaining bytes out in 64 KB chunks, and a tile renderer splits
 * normalized page bounds into one region per worker and forwards later calls to every worker.
 * Static integer helpers implement fixed-point scaling, blend formulas and luminance and
 * saturation transfers weighted 77, 151 and 28.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds a start and a length together with a factory reference and a 16-bit tag.
    /// </summary>
    internal class AssistantTree
    {
        #region fields

        private ushort start;
        private ushort length;
        private PluginFactory factory;
        private ushort tag;

        #endregion

        #region constructor

        internal AssistantTree()
        {
        }

        internal AssistantTree(ushort start, ushort length, PluginFactory factory, ushort tag)
        {
            this.start = start;
            this.length = length;
            this.factory = factory;
            this.tag = tag;
        }

        #endregion constructor

        #region properties

        internal ushort AddProcess
        {
            get { return start; }
            set { start = value; }
        }

        internal ushort FindEmulator
        {
            get { return length; }
            set { length = value; }
        }

        /// <summary>
        /// The end value start + length is cast back to ushort, so a sum above 65535 wraps: 65000 +
        /// 1000 gives 464.
        /// </summary>
        internal ushort UpdateView
        {
            get { return (ushort)(start + length); }
        }

        internal PluginFactory BatchBuildGroup
        {
            get { return factory; }
            set { factory = value; }
        }

        internal ushort AttachEmulator
        {
            get { return tag; }
            set { tag = value; }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Orders records by start, giving a negative, zero or positive result as first starts
        /// before, at or after second, so it fits a Comparison for List.Sort; both values are
        /// ushort, so the int difference cannot overflow.
        /// </summary>
        internal static int QuoteComponent(AssistantTree first, AssistantTree second) => 
            first.AddProcess - second.AddProcess;

        #endregion
    }

    internal class QueueConverter
    {
        public QueueConverter()
        {
        }

        /// <summary>
        /// Casts each element's Value to int, which truncates toward zero (2.9 becomes 2, -2.9
        /// becomes -2); an element that is not a PdfCosNumber makes the as-cast yield null and the
        /// Value access throw.
        /// </summary>
        internal static int[] SortOptions(PdfCosArray array)
        {
            var result = new int[array.Length];
            for (var i = 0; i < result.Length; i++)
            {
                var number = array[i] as PdfCosNumber;
                result[i] = (int) number.Value;
            }

            return result;
        }

        /// <summary>
        /// Same per-element conversion as SortOptions but keeps the value as double; a null array
        /// yields an empty array instead of throwing.
        /// </summary>
        internal static double[] HideLine(PdfCosArray array)
        {
            if (array != null)
            {
                var result = new double[array.Length];
                for (var i = 0; i < result.Length; i++)
                {
                    var number = array[i] as PdfCosNumber;
                    result[i] = number.Value;
                }

                return result;
            }

            return new double[0];
        }
    }

    /// <summary>
    /// Byte surface: each pixel is four consecutive bytes in one array, previousData is the width
    /// in pixels and currentLine the height, so row r starts at byte 4 * r * width.
    /// </summary>
    internal class SelectionEventArgs : PdfByteRenderingSurface
    {
        internal SelectionEventArgs(int width, int height) : this(0, 0, width, height)
        {
        }

        internal SelectionEventArgs()
        {
            QuoteBuilder(0, 0, 0, 0);
        }

        internal SelectionEventArgs(int x, int y, int width, int height)
        {
            QuoteBuilder(x, y, width, height);
        }

        /// <summary>
        /// Allocates a zeroed width * height * 4 byte buffer and sets bounds from (x, y) to (x +
        /// width, y + height); the parameterless constructor's 0 x 0 call yields an empty buffer
        /// and empty bounds.
        /// </summary>
        internal override void QuoteBuilder(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            previousData = width;
            currentLine = height;
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;
            Bounds = new BoundingBox(x, y, x + previousData, y + currentLine);
        }

        /// <summary>
        /// Builds count helper objects, each bound to this surface, replacing any earlier array.
        /// </summary>
        internal override void UncheckEmulator(int count)
        {
            captionEnabled = new ProcessSite[count];
            for (var i = 0; i < count; i++)
                captionEnabled[i] = new ProcessSite(this);
        }

        /// <summary>
        /// The first pass rotates each pixel's four bytes right by one, so R, G, B, A becomes A, R,
        /// G, B and alpha ends up in byte 0.
        /// </summary>
        public override void ConvertFromRgba()
        {
            byte amount;
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                amount = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = amount;
            }

            // With CloseNode set every pixel is flattened onto white: alpha 0 becomes opaque
            // white, a partial alpha a blends each channel c as (a * c + (256 - a) * 255) >> 8 and
            // sets alpha to 255, and opaque pixels stay as they are. Example a = 128, c = 0: t =
            // 32640 and the channel becomes 127.
            if (CloseNode)
            {
                byte R, G, B;
                int t;
                int i = 0;
                while (i < bitmap.Length)
                {
                    // B holds the alpha byte here, because the first pass moved alpha to byte 0.
                    B = bitmap[i];
                    if (B < 255)
                    {
                        if (B == 0)
                        {
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        }
                        else
                        {
                            R = bitmap[i + 1];
                            G = bitmap[i + 2];
                            amount = bitmap[i + 3];
                            t = (256 - B) * 255;

                            R = (byte) ((((B * R) + t) >> 8));
                            G = (byte) ((((B * G) + t) >> 8));
                            amount = (byte) ((((B * amount) + t) >> 8));
                            bitmap[i] = 255;
                            bitmap[i + 1] = R;
                            bitmap[i + 2] = G;
                            bitmap[i + 3] = amount;
                        }
                    }

                    i += 4;
                }
            }
        }

        /// <summary>
        /// With copyData each row is copied from this buffer at byte offset ((y - Y1 + row) * width
        /// + (x - X1)) * 4, so the rectangle must lie inside these bounds. Example: bounds starting
        /// at (10, 20), width 100, request at (15, 25): row 0 starts at byte (5 * 100 + 5) * 4 =
        /// 2020.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var bitmap = new SelectionEventArgs(x, y, width, height);
            if (copyData)
            {
                for (int py = 0; py < height; py++)
                    Array.Copy(this.bitmap, (((y - Bounds.Y1 + py) * previousData) + (x - Bounds.X1)) * 4, bitmap.bitmap, py * width * 4, width * 4);
            }

            return bitmap;
        }

        /// <summary>
        /// Writes r, g, b and a into bytes 0 to 3 of every pixel, in that order.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        /// <summary>
        /// Writes the image row by row, taking each pixel's stored bytes in the order 1, 2, 3, 0,
        /// which turns A, R, G, B back into R, G, B, A; one row buffer of 4 * width bytes is reused
        /// for every row.
        /// </summary>
        internal override void UpdateSelection(Stream stream)
        {
            var offset = 0;
            var line = new byte[4 * previousData];
            for (var i = 0; i < currentLine; i++)
            {
                offset = 4 * i * previousData;
                for (var j = 0; j < previousData; j++)
                {
                    line[4 * j] = bitmap[offset + 1];
                    line[4 * j + 1] = bitmap[offset + 2];
                    line[4 * j + 2] = bitmap[offset + 3];
                    line[4 * j + 3] = bitmap[offset];
                    offset += 4;
                }

                stream.Write(line, 0, line.Length);
            }
        }

        /// <summary>
        /// Reports whether the existing buffer has room for a width x height image at four bytes
        /// per pixel.
        /// </summary>
        internal override bool JoinAction(int width, int height)
        {
            return (width * height * 4 <= bitmap.Length);
        }

        /// <summary>
        /// Adopts the given array as the pixel buffer without changing width, height or bounds;
        /// anything other than a byte[] fails the cast with InvalidCastException.
        /// </summary>
        internal override void ToggleDomain(object data)
        {
            bitmap = (byte[]) data;
        }

        /// <summary>
        /// Copies Bounds.Width * 4 bytes from byte y * stride, with y counted from the first stored
        /// row, then rotates each pixel left by one byte so A, R, G, B becomes R, G, B, A.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            var stride = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * stride, buffer, offset, stride);
            byte t;
            for (int i = offset; i < stride + offset; i += 4)
            {
                t = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = t;
            }
        }
    }

    /// <summary>
    /// Int surface: one int per pixel in a width * height array; Clear packs a value as (a &lt;&lt;
    /// 24) + (r &lt;&lt; 16) + (g &lt;&lt; 8) + b.
    /// </summary>
    internal class NodeDesigner : PdfIntRenderingSurface
    {
        internal NodeDesigner(int width, int height) : this(0, 0, width, height)
        {
        }

        internal NodeDesigner()
        {
            QuoteBuilder(0, 0, 0, 0);
        }

        internal NodeDesigner(int x, int y, int width, int height)
        {
            QuoteBuilder(x, y, width, height);
        }

        /// <summary>
        /// Wraps an existing int array as the pixel buffer instead of allocating one.
        /// </summary>
        internal NodeDesigner(int[] data, int x, int y, int width,
            int height)
        {
            CloseAddin(data, x, y, width, height);
        }

        internal override void QuoteBuilder(int x, int y, int width, int height)
        {
            CloseAddin(null, x, y, width, height);
        }

        /// <summary>
        /// Keeps the given array when there is one and allocates a zeroed width * height array only
        /// when data is null.
        /// </summary>
        internal void CloseAddin(int[] data, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            previousData = width;
            currentLine = height;
            bitmap = data;
            if (data == null)
                bitmap = new int[width * height];

            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new BoundingBox(x, y, x + previousData, y + currentLine);
        }

        /// <summary>
        /// Repacks every pixel from the A, R, G, B int form to (B &lt;&lt; 24) + (G &lt;&lt; 16) +
        /// (R &lt;&lt; 8) + alpha, moving alpha to the low byte. With CloseNode set the pixel is
        /// first flattened onto white and the low byte becomes 255; example alpha 64, R = 200: t =
        /// 192 * 255 = 48960 and (12800 + 48960) &gt;&gt; 8 = 241.
        /// </summary>
        internal override void CleanTeltanex()
        {
            byte R, G, B, amount;
            if (CloseNode)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    R = (byte) ((bitmap[i] >> 16) & 0xff);
                    G = (byte) ((bitmap[i] >> 8) & 0xff);
                    B = (byte) ((bitmap[i]) & 0xff);
                    amount = (byte) (bitmap[i] >> 24);

                    if (amount < 255)
                    {
                        if (amount == 0)
                        {
                            B = G = R = 255;
                        }
                        else
                        {
                            var t = (256 - amount) * 255;
                            R = (byte) ((((amount * R) + t) >> 8));
                            G = (byte) ((((amount * G) + t) >> 8));
                            B = (byte) ((((amount * B) + t) >> 8));
                        }
                    }

                    bitmap[i] = (B << 24) + (G << 16) + (R << 8) + 255;
                }
            }
            else
            {
                // Without CloseNode only the byte order changes and the alpha value is kept.
                for (var j = 0; j < bitmap.Length; j++)
                {
                    amount = (byte) ((bitmap[j] >> 24) & 0xff);
                    R = (byte) ((bitmap[j] >> 16) & 0xff);
                    G = (byte) ((bitmap[j] >> 8) & 0xff);
                    B = (byte) ((bitmap[j]) & 0xff);
                    bitmap[j] = (B << 24) + (G << 16) + (R << 8) + amount;
                }
            }
        }

        /// <summary>
        /// Same sub-rectangle copy as the byte surface, but offsets count whole ints: row py starts
        /// at element (y - Y1 + py) * width + (x - X1).
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var bitmap = new NodeDesigner(x, y, width, height);
            if (copyData)
            {
                for (int py = 0; py < height; py++)
                    Array.Copy(this.bitmap, ((y - Bounds.Y1 + py) * previousData) + (x - Bounds.X1), bitmap.bitmap, py * width, width);
            }

            return bitmap;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // An alpha of 128 or more lands in the sign bit, so such pixel values are negative
            // ints.
            var pixelValue = (a << 24) + (r << 16) + (g << 8) + (b << 0);
            for (var i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = pixelValue;
            }
        }

        /// <summary>
        /// Streams pixels in chunks of at most 8192 ints through a 32768-byte buffer, writing the
        /// bytes at shifts 8, 16, 24 and 0; after CleanTeltanex that order is R, G, B, alpha.
        /// Example: 20000 pixels go out as 8192, 8192 and 3616; an empty buffer writes nothing.
        /// </summary>
        internal override void UpdateSelection(Stream stream)
        {
            var cacheSize = Math.Min(8192, bitmap.Length);
            var length = bitmap.Length;
            var index = 0;
            var count = 0;
            var buffer = new byte[32768];
            while (length > 0)
            {
                count = 0;
                for (var i = 0; i < cacheSize; i++)
                {
                    buffer[4 * count + 0] = (byte) ((bitmap[index] >> 8) & 0xff);
                    buffer[4 * count + 1] = (byte) ((bitmap[index] >> 16) & 0xff);
                    buffer[4 * count + 2] = (byte) ((bitmap[index] >> 24) & 0xff);
                    buffer[4 * count + 3] = (byte) ((bitmap[index] >> 0) & 0xff);
                    index++;
                    count++;
                }

                stream.Write(buffer, 0, count * 4);
                length -= cacheSize;
                cacheSize = Math.Min(8192, length);
            }
        }

        /// <summary>
        /// Room check counts pixels rather than bytes, since each element is one whole pixel.
        /// </summary>
        internal override bool JoinAction(int width, int height)
        {
            return (width * height <= bitmap.Length);
        }

        /// <summary>
        /// Adopts an int[] as the buffer without changing size or bounds; other types fail the
        /// cast.
        /// </summary>
        internal override void ToggleDomain(object data)
        {
            bitmap = (int[]) data;
        }

        /// <summary>
        /// Copies Bounds.Width * 4 raw bytes of the int array from byte y * stride and rotates each
        /// 4-byte group left by one; on a little-endian platform a value packed by CleanTeltanex is
        /// laid out as alpha, R, G, B, so the rotation yields R, G, B, alpha.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            var stride = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * stride, buffer, offset, stride);
            byte t;
            for (int i = offset; i < stride + offset; i += 4)
            {
                t = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = t;
            }
        }
    }

    /// <summary>
    /// Row-based surface with two bytes per pixel: byte 0 holds a gray level and byte 1 holds
    /// alpha.
    /// </summary>
    internal class BitmapConverter : PdfStripRenderingSurface<byte>
    {
        internal BitmapConverter(int width, int height) : this(0, 0, width, height)
        {
        }

        internal BitmapConverter() : this(0, 0, 0, 0)
        {
        }

        internal BitmapConverter(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        /// <summary>
        /// The type and pixel size are set before a null data array makes QuoteBuilder allocate the
        /// rows; alpha support and a single color channel are recorded afterwards.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal BitmapConverter(byte[][] data, int x, int y, int width,
            int height) : base(data, x, y, width, height)
        {
            type = PdfRenderingSurfaceType.Gray8;
            pixelSize = 2;
            if (data == null)
            {
                QuoteBuilder(x, y, width, height);
            }

            hasAlphaChannel = true;
            channelCount = 1;
        }

        /// <summary>
        /// Builds count helper objects, each bound to this surface.
        /// </summary>
        internal override void UncheckEmulator(int count)
        {
            captionEnabled = new ToolboxAttribute[count];
            for (var i = 0; i < count; i++)
                captionEnabled[i] = new ToolboxAttribute(this);
        }

        internal override void QuoteBuilder(int x, int y, int width, int height)
        {
            base.QuoteBuilder(x, y, width, height);
        }

        /// <summary>
        /// Fills every pixel with the integer mean of r, g and b as gray and a as alpha; for
        /// example (255, 0, 0) gives gray 85.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            var v = (byte) ((r + g + b) / 3);
            foreach (var row in Bitmap)
            {
                for (int j = 0; j < row.Length; j += pixelSize)
                {
                    row[j] = v;
                    row[j + 1] = a;
                }
            }
        }

        /// <summary>
        /// Sets the gray byte of every pixel whose alpha byte is nonzero to the mean of the color's
        /// red, green and blue bytes. The color's own alpha is ignored, and fully transparent
        /// pixels keep their gray; 0xFF808080 gives gray 128.
        /// </summary>
        public override void SetColorForOpaquePixels(int argb)
        {
            var r = (byte) ((argb >> 16) & 0xff);
            var g = (byte) ((argb >> 8) & 0xff);
            var b = (byte) ((argb >> 0) & 0xff);
            var v = (byte) ((r + g + b) / 3);
            for (var i = 0; i < previousData * currentLine * 2; i += 2)
            {
                foreach (var row in Bitmap)
                {
                    for (int j = 0; j < row.Length; j += pixelSize)
                    {
                        if (row[j + 1] != 0) row[j] = v;
                    }
                }
            }
        }

        internal override void DeleteAssembly()
        {
            // no implementation
        }

        /// <summary>
        /// True when there are at least height rows and the first row holds at least width pixels
        /// of two bytes each.
        /// </summary>
        internal override bool JoinAction(int width, int height)
        {
            var bitmap = Bitmap;
            return (!(bitmap.Length < height || bitmap[0].Length < width * pixelSize));
        }

        /// <summary>
        /// With copyData each source row is read from byte (x - X1) * 2 for width * 2 bytes, so the
        /// rectangle must lie inside these bounds.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var result = new BitmapConverter(x, y, width, height);
            if (copyData)
            {
                var bitmap = Bitmap;
                var d = result.Bitmap;
                for (int i = 0; i < height; i++)
                    Array.Copy(bitmap[y - Bounds.Y1 + i], (x - Bounds.X1) * 2, d[i], 0, width * 2);
            }

            return result;
        }

        /// <summary>
        /// Scales each alpha byte as (255 + a * alpha) &gt;&gt; 8: a = 255 with alpha 128 gives
        /// 128, a = 0 stays 0, and a = 255 with alpha 255 stays 255; gray bytes are untouched.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (var row in Bitmap)
            {
                for (int i = 0; i < row.Length; i += 2)
                {
                    row[i + 1] = (byte) (((255 + (row[i + 1] * alpha)) >> 8));
                }
            }
        }
    }

    internal abstract class GroupQueue : ComponentToken
    {
        internal GroupQueue(PdfRenderingSurface surface) : base(surface)
        {
        }

        /// <summary>
        /// Copies from the current position to the end in 64 KB reads and stops after the first
        /// read that returns fewer bytes than the buffer; remaining data that is an exact multiple
        /// of 64 KB costs one extra read. The saved position is then restored, which the Position
        /// setter ignores while Length is 0.
        /// </summary>
        public override void WriteTo(Stream stream)
        {
            var buffer = new byte[1024 * 64];
            int count = buffer.Length;
            var t = Position;
            while (count == buffer.Length)
            {
                count = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, count);
            }

            Position = t;
        }
    }

    /// <summary>
    /// Read-only, seekable stream shape around a rendering surface: captionMap is reported as
    /// Length and rootCaption as Position, and both are protected fields that subclasses can read
    /// and set.
    /// </summary>
    internal abstract class ComponentToken : PdfStream
    {
        #region fields

        protected PdfRenderingSurface fontAvailable;
        protected long captionMap;
        protected long rootCaption;

        #endregion fields

        #region constructor

        internal ComponentToken(PdfRenderingSurface surface)
        {
            fontAvailable = surface;
            rootCaption = 0;
        }

        #endregion constructor

        #region properties

        internal PdfRenderingSurface QuoteMenuItem
        {
            get { return fontAvailable; }
        }

        public override long Length
        {
            get { return captionMap; }
        }

        /// <summary>
        /// Setting Position does nothing while Length is 0; otherwise a value above Length is
        /// reduced to Length.
        /// </summary>
        public override long Position
        {
            get { return rootCaption; }
            set
            {
                if (captionMap > 0)
                    rootCaption = value <= captionMap ? value : captionMap;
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

        #endregion properties

        #region methods

        /// <summary>
        /// Single-byte reads always report end of stream.
        /// </summary>
        public override int ReadByte()
        {
            return -1;
        }

        /// <summary>
        /// Write, WriteByte, SetLength and Flush do nothing, matching CanWrite returning false.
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

        /// <summary>
        /// Example with Length 100 and position 40: Current with +30 gives 70, End with -10 gives
        /// 90, and Begin with 150 ends at 100.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    rootCaption = offset;
                    break;
                case SeekOrigin.Current:
                    rootCaption += offset;
                    break;
                case SeekOrigin.End:
                    rootCaption = captionMap + offset;
                    break;
            }

            // Clamps to 0..Length for every origin; End adds the offset, so a negative offset
            // moves back from the end.
            if (rootCaption < 0) rootCaption = 0;
            if (rootCaption > captionMap) rootCaption = captionMap;
            return rootCaption;
        }

        /// <summary>
        /// Peek always returns -1.
        /// </summary>
        public override int Peek()
        {
            return -1;
        }

        #endregion methods
    }

    /// <summary>
    /// Tile renderer that fans one page out to tileCount worker renderers, each given its own
    /// region of the shared surface and its own completion event.
    /// </summary>
    internal class Solution : PdfTileRenderer
    {
        #region fields

        private int workerParameter;
        private int tileCount;
        private DockingPaneFactory[] workers;
        private ManualResetEventSlim[] completionEvents;

        #endregion fields

        #region constructor

        /// <summary>
        /// Starts as tile 0 of tileCount; the caller's completionEvents array is filled from slot 1
        /// upward by DisconnectBookmark, so it needs at least tileCount + 1 slots.
        /// </summary>
        internal Solution(int workerParameter, int tileCount, IGraphicRenderer renderer,
            ManualResetEventSlim[] completionEvents) : base(
            0, tileCount)
        {
            this.workerParameter = workerParameter;
            this.tileCount = tileCount;
            graphicRenderer = renderer;
            this.completionEvents = completionEvents;
        }

        #endregion

        #region methods

        /// <summary>
        /// Must run before QuoteAction, SplitDisk, DeleteAssembly and UncheckEmulator, because it
        /// creates the workers array those methods iterate.
        /// </summary>
        internal override void DisconnectBookmark(PdfRenderingSurface surface, BoundingBox bounds,
            BoundingBox tileBounds, PdfStandardRectangle firstRectangle, PdfStandardRectangle secondRectangle,
            PdfRendererSettings settings, int option, double factor)
        {
            // A renderer passed to the constructor is kept; otherwise one is created here on first
            // use.
            if (graphicRenderer == null)
                graphicRenderer = new ConditionResolver(tileCount, settings);
            // Moves the bounds to the origin while keeping their size, so (100, 50)-(300, 250)
            // becomes (0, 0)-(200, 200), and the surface takes the normalized bounds.
            bounds.X2 = bounds.X2 - bounds.X1;
            bounds.Y2 = bounds.Y2 - bounds.Y1;
            bounds.X1 = 0;
            bounds.Y1 = 0;
            surface.Bounds = bounds;
            // A single tile uses the whole area as its only region; otherwise Split yields one
            // region per worker index.
            var regions = tileCount > 1 ? bounds.Split(tileCount) : new[] {bounds};
            workers = new DockingPaneFactory[tileCount];
            for (var i = 0; i < tileCount; i++)
            {
                var renderer = new PdfTileRenderer(i, tileCount, settings.EnableRenderingCache);
                renderer.GraphicRenderer = graphicRenderer.Clone();

                renderer.DisconnectBookmark(surface, bounds, regions[i], firstRectangle, secondRectangle,
                    settings, option, factor);
                // Slot i + 1 receives a fresh unsignalled event for tile i; slot 0 is not touched
                // here.
                completionEvents[i + 1] = new ManualResetEventSlim(false);
                workers[i] = new DockingPaneFactory(renderer, workerParameter, settings, completionEvents[i + 1]);
                // QuoteComponent receives the string from DriveConverter.HideLine(30548) with the
                // tile index appended.
                workers[i].QuoteComponent = DriveConverter.HideLine(30548) + i.ToString();
                workers[i].DisconnectBookmark();
            }
        }

        /// <summary>
        /// Forwards the call to the renderer held by each worker, in index order.
        /// </summary>
        internal override void QuoteAction()
        {
            for (var i = 0; i < tileCount; i++)
            {
                workers[i].BatchBuildGroup.QuoteAction();
            }
        }

        /// <summary>
        /// Runs PostProcessRenderingSurface on each worker renderer's graphic renderer.
        /// </summary>
        internal void DeleteAssembly()
        {
            for (var i = 0; i < tileCount; i++)
            {
                workers[i].BatchBuildGroup.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        /// <summary>
        /// Hands the same node to every worker; a node that is not a ComponentInfo fails the cast.
        /// </summary>
        internal override void SplitDisk(PdfRenderNode node, PdfRendererSettings settings)
        {
            for (var i = 0; i < tileCount; i++)
            {
                workers[i].QuoteAction((ComponentInfo) node);
            }
        }

        /// <summary>
        /// Collects each worker's non-null error in worker order; the list is empty when no worker
        /// has one.
        /// </summary>
        internal List<PdfRenderingError> UncheckEmulator()
        {
            var list = new List<PdfRenderingError>();
            for (var i = 0; i < workers.Length; i++)
            {
                if (workers[i].AttachEmulator != null)
                    list.Add(workers[i].AttachEmulator);
            }

            return list;
        }

        #endregion methods
    }

    /// <summary>
    /// Integer blend helpers on 0..255 channel values; most treat a factor of 256 as 1.0 and reduce
    /// products with &gt;&gt; 8, while UpdateView divides by 255 with rounding.
    /// </summary>
    internal class TemplateScope
    {
        public TemplateScope()
        {
        }

        /// <summary>
        /// Maps 0..255 onto 0..256 so that HideLine(v, SortOptions(255)) returns v exactly: 255
        /// gives 256, 128 gives 129, 127 stays 127.
        /// </summary>
        internal static int SortOptions(int brightness) => brightness + (brightness >> 7);

        internal static int HideLine(int value, int brightness) => (value * brightness) >> 8;

        /// <summary>
        /// Each value is scaled and truncated separately before the two are added.
        /// </summary>
        internal static int EnableTemplate(int value1, int brightness1, int value2, int brightness2) =>
            (value1 * brightness1 >> 8) + (value2 * brightness2 >> 8);

        /// <summary>
        /// Scales each byte of two packed colors and adds them per byte; in an unchecked context a
        /// channel sum above 255 wraps through the byte cast, so 200 + 100 gives 44.
        /// </summary>
        internal static int ConnectMenuItem(int color1, int brightness1, int color2, int brightness2)
        {
            var R = (byte) ((((color1 >> 24) & 0xff) * brightness1 >> 8)
                            + (((color2 >> 24) & 0xff) * brightness2 >> 8));
            var G = (byte) ((((color1 >> 16) & 0xff) * brightness1 >> 8)
                            + (((color2 >> 16) & 0xff) * brightness2 >> 8));
            var B = (byte) ((((color1 >> 8) & 0xff) * brightness1 >> 8)
                            + (((color2 >> 8) & 0xff) * brightness2 >> 8));
            var A = (byte) ((((color1 >> 0) & 0xff) * brightness1 >> 8)
                            + (((color2 >> 0) & 0xff) * brightness2 >> 8));
            return (R << 24) + (G << 16) + (B << 8) + A;
        }

        /// <summary>
        /// Computes the same per-byte sum as ConnectMenuItem.
        /// </summary>
        internal static int AddProcess(int color1, int brightness1, int color2, int brightness2)
        {
            var R = (byte) ((((color1 >> 24) & 0xff) * brightness1 >> 8) +
                            (((color2 >> 24) & 0xff) * brightness2 >> 8));
            var G = (byte) ((((color1 >> 16) & 0xff) * brightness1 >> 8) +
                            (((color2 >> 16) & 0xff) * brightness2 >> 8));
            var B = (byte) ((((color1 >> 8) & 0xff) * brightness1 >> 8) +
                            (((color2 >> 8) & 0xff) * brightness2 >> 8));
            var A = (byte) ((((color1 >> 0) & 0xff) * brightness1 >> 8) +
                            (((color2 >> 0) & 0xff) * brightness2 >> 8));
            return (R << 24) + (G << 16) + (B << 8) + A;
        }

        /// <summary>
        /// Linear interpolation with a 0..256 weight: value 0 returns image and 256 returns
        /// backdrop; backdrop 200, image 100, value 128 gives (12800 + 25600) &gt;&gt; 8 = 150.
        /// </summary>
        internal static int FindEmulator(int backdrop, int image, int value) =>
            (((backdrop - image) * value) + (image << 8)) >> 8;

        /// <summary>
        /// Rounded product divided by 255 using shifts only: 255 * 255 gives 255, and 128 * 128
        /// gives 64 (16384 / 255 is 64.25).
        /// </summary>
        internal static int UpdateView(int value, int brightness) => ((((value * brightness) + 128) + ((value * brightness + 128) >> 8)) >> 8);

        /// <summary>
        /// Screen formula backdrop + source - backdrop * source / 255; 128 and 128 give 128 + 128 -
        /// 64 = 192.
        /// </summary>
        internal static int BatchBuildGroup(int backdrop, int source) => (backdrop + source - UpdateView(backdrop, source));

        /// <summary>
        /// Splits at 127 on the second argument: up to 127 it multiplies the backdrop by twice that
        /// value, above it screens with 2 * value - 255, so 200 screens with 145.
        /// </summary>
        internal static int AttachEmulator(int backdrop, int brightness) =>
            brightness <= 127 ? UpdateView(backdrop, brightness << 1) : BatchBuildGroup(backdrop, (brightness << 1) - 255);

        /// <summary>
        /// Returns 0 for value1 0, 255 once value1 reaches 255 - value2, and otherwise value1 * 255
        /// / (255 - value2), rounded by the added value2 term. For inputs in 0..255 the early
        /// returns also catch a zero divisor. Example: 100 and 55 give (51000 + 200) / 400 = 128.
        /// </summary>
        internal static int QuoteComponent(int value1, int value2)
        {
            value2 = 255 - value2;
            if (value1 == 0) return 0;
            if (value1 >= value2) return 255;
            return (510 * value1 + value2) / (value2 << 1);
        }

        /// <summary>
        /// Works on 255 - value1: returns 255 when that is 0 and 0 when it is at least value2, so
        /// value2 is nonzero at the division; 200 and 100 give 55, then (28050 + 100) / 200 = 140,
        /// result 115.
        /// </summary>
        internal static int DisconnectBookmark(int value1, int value2)
        {
            int oneMinusValue1 = 255 - value1;
            if (oneMinusValue1 == 0) return 255;
            if (oneMinusValue1 >= value2) return 0;
            return 255 - ((510 * oneMinusValue1 + value2) / (value2 << 1));
        }

        /// <summary>
        /// Below 128 the backdrop is darkened by ((255 - 2s) * b / 255) * (255 - b) / 255, so b 128
        /// with s 0 gives 128 - 64 = 64. From 128 up the backdrop moves toward t by (2s - 255) /
        /// 255, where t is a cubic in b below 64 and sqrt(255 * b) otherwise; s 255 with b 255
        /// gives 255.
        /// </summary>
        internal static int QuoteAction(int backdrop, int source)
        {
            if (source < 128)
                return backdrop - UpdateView(UpdateView(255 - (source << 1), backdrop), 255 - backdrop);

            int t;
            if (backdrop < 64)
                t = UpdateView(UpdateView((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
            else t = (int) Math.Sqrt(255 * backdrop);
            return (backdrop + UpdateView((source << 1) - 255, t - backdrop));
        }

        /// <summary>
        /// Shifts the second color to the first color's luminance by calling UncheckEmulator with
        /// the colors swapped.
        /// </summary>
        internal static void SplitDisk(int red1, int green1, int blue1, int red2, int green2, int blue2,
            out int r, out int g, out int b)
        {
            UncheckEmulator(red2, green2, blue2, red1, green1, blue1, out r, out g, out b);
        }

        /// <summary>
        /// Shifts the second color to the first color's luminance, then rescales that result's
        /// channel spread to the first color's max-minus-min spread.
        /// </summary>
        internal static void DeleteAssembly(int red1, int green1, int blue1, int red2, int green2, int blue2,
            out int r, out int g, out int b)
        {
            int tmp_r, tmp_g, tmp_b;
            UncheckEmulator(red2, green2, blue2, red1, green1, blue1, out tmp_r, out tmp_g,
                out tmp_b);
            CleanTeltanex(tmp_r, tmp_g, tmp_b, red1, green1, blue1, out r, out g, out b);
        }

        /// <summary>
        /// Adds the luminance difference l, with weights 77, 151 and 28 summing to 256 and rounding
        /// by +128, to each channel of the first color; (100, 100, 100) toward (200, 200, 200)
        /// gives l = 100 and (200, 200, 200).
        /// </summary>
        internal static void UncheckEmulator(int red1, int green1, int blue1, int red2, int green2, int blue2,
            out int r, out int g, out int b)
        {
            int l = (red2 - red1) * 77 + (green2 - green1) * 151 + (blue2 - blue1) * 28 + 128 >> 8;
            var resultR = red1 + l;
            var resultG = green1 + l;
            var resultB = blue1 + l;
            // Bit 8 is set for results from 256 to 511 and from -256 to -1, which covers every
            // overflow for 8-bit inputs. Channels are then pulled toward n, the second color's
            // luminance, by a 16.16 factor chosen from the sign of l. Example (200, 50, 50) toward
            // white: l = 160, results (360, 210, 210), n = 255, coef 0, output (255, 255, 255).
            if (((resultR | resultG | resultB) & 256) != 0)
            {
                var n = red2 * 77 + green2 * 151 + blue2 * 28 + 128 >> 8;
                int coef;
                if (l > 0)
                {
                    var L = Math.Max(resultR, Math.Max(resultG, resultB));
                    coef = ((255 - n) << 16) / (L - n);
                }
                else
                {
                    var H = Math.Min(resultR, Math.Min(resultG, resultB));
                    coef = ((n) << 16) / (n - H);
                }

                resultR = n + ((resultR - n) * coef + (1 << 15) >> 16);
                resultG = n + ((resultG - n) * coef + (1 << 15) >> 16);
                resultB = n + ((resultB - n) * coef + (1 << 15) >> 16);
            }

            r = resultR;
            g = resultG;
            b = resultB;
        }

        /// <summary>
        /// A gray first color returns its common value for all three channels. Otherwise channels
        /// are rescaled about the luminance n by a 16.16 factor, the second color's spread over the
        /// first's, rounded with 1 &lt;&lt; 15. Example (200, 100, 100) with target spread 50: coef
        /// 32768 and n = 130 give (165, 115, 115).
        /// </summary>
        internal static void CleanTeltanex(int red1, int green1, int blue1, int red2, int green2, int blue2, out int r, out int g, out int b)
        {
            int L = Math.Min(red1, Math.Min(green1, blue1));
            int H = Math.Max(red1, Math.Max(green1, blue1));
            if (L == H)
            {
                r = green1;
                g = green1;
                b = green1;
                return;
            }

            var minRgb = Math.Min(red2, Math.Min(green2, blue2));
            var maxRgb = Math.Max(red2, Math.Max(green2, blue2));
            int coef = ((maxRgb - minRgb) << 16) / (H - L);

            int n = (red1 * 77 + green1 * 151 + blue1 * 28 + 128) >> 8;

            int resultR = n + (((red1 - n) * coef + (1 << 15)) >> 16);
            int resultG = n + (((green1 - n) * coef + (1 << 15)) >> 16);
            int resultB = n + (((blue1 - n) * coef + (1 << 15)) >> 16);
            // When a rescaled channel leaves 0..255, one factor would bring the lowest back to 0
            // and another the highest back to 255; the smaller is applied so both bounds hold.
            if (((resultR | resultG | resultB) & 256) != 0)
            {
                int coef1, coef2;

                int newLowRgb = Math.Min(resultR, Math.Min(resultG, resultB));
                int newHighRgb = Math.Max(resultR, Math.Max(resultG, resultB));
                if (newLowRgb < 0)
                {
                    coef1 = (n << 16) / (n - newLowRgb);
                }
                else
                {
                    coef1 = 65536;
                }

                if (newHighRgb > 255)
                {
                    coef2 = ((255 - n) << 16) / (newHighRgb - n);
                }
                else
                {
                    coef2 = 65536;
                }

                coef = Math.Min(coef1, coef2);
                resultR = n + ((resultR - n) * coef + (1 << 15) >> 16);
                resultG = n + ((resultG - n) * coef + (1 << 15) >> 16);
                resultB = n + ((resultB - n) * coef + (1 << 15) >> 16);
            }

            r = resultR;
            g = resultG;
            b = resultB;
        }
    }
}
