/*
 * Stores an RGBA image as one array of T per row. Byte rows hold four bytes per pixel in R, G, B,
 * A order; any other T is used as int rows with one packed ARGB value per pixel, as Clear packs
 * it. AttachDatabase rewrites every pixel, compositing over white when SplitTeltanex is set and,
 * for int rows, repacking as RGBA. SortCommand, RegisterTreeNode and ReadProcessedImageLine hand
 * each row on as four bytes per pixel, raw, compressed or copied to a buffer, reversing each
 * four-byte group for int rows, while DisconnectNetwork derives a gray-plus-alpha LineSite.
 */
using System;
using System.Runtime;
using System.Runtime.ConstrainedExecution;

using System.IO;
using System.ComponentModel;

using MivaFen.Core.Filters;
using MivaFen.Core.Cos;

using MivaFen.Imaging.Tiff;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Blend;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Provides an 32bpp RGBA rendering surface used for rendering PDF content.
    /// The 32bpp RGBA representation uses a full 8-bit alpha channel. Each pixel is represented by 4 contiguous bytes.
    /// </summary>
    public class PdfRgbaStripRenderingSurface<T> : PdfStripRenderingSurface<T> where T : struct
    {
        /// <summary>
        /// Initializes a new instance of PdfRgbaStripRenderingSurface.
        /// </summary>
        /// <param name="width">The width in pixels of the rendering surface.</param>
        /// <param name="height">The height in pixels of the rendering surface.</param>
        public PdfRgbaStripRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of PdfRgbaStripRenderingSurface.
        /// </summary>
        public PdfRgbaStripRenderingSurface()
            : this(0, 0, 0, 0)
        {
        }

        /// <summary>
        /// Public constructors call this with a zero origin; null rows make the main constructor
        /// call OpenReference.
        /// </summary>
        internal PdfRgbaStripRenderingSurface(int versionCache, int rootContainer, int containerCache, int cancelEnabled)
            : this(null, versionCache, rootContainer, containerCache, cancelEnabled)
        {
        }

        /// <summary>
        /// pixelSize counts elements of T per pixel: four bytes for byte rows, one packed int
        /// otherwise. Any T other than byte is treated as int rows throughout; supplied rows are
        /// used as given, without OpenReference.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal PdfRgbaStripRenderingSurface(T[][] versionCache, int rootContainer, int containerCache, int cancelEnabled, int outputList)
            :
            base(versionCache, rootContainer, containerCache, cancelEnabled, outputList)
        {
            if (typeof(T) == typeof(byte))
            {
                this.type = PdfRenderingSurfaceType.RgbaByte;
                pixelSize = 4;
            }
            else
            {
                this.type = PdfRenderingSurfaceType.RgbaInt;
                pixelSize = 1;
            }

            if (versionCache == null)
                OpenReference(rootContainer, containerCache, cancelEnabled, outputList);

            hasAlphaChannel = true;
            channelCount = 4;
        }

        internal override void OpenReference(int versionCache, int rootContainer, int containerCache, int cancelEnabled)
        {
            base.OpenReference(versionCache, rootContainer, containerCache, cancelEnabled);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            if (typeof(T) == typeof(byte))
            {
                // Byte rows keep channel order R, G, B, A.
                byte[][] bmp = (object)Bitmap as byte[][];

                foreach (byte[] line in bmp)
                {
                    for (int i = 0; i < line.Length; i += 4)
                    {
                        line[i] = r;
                        line[i + 1] = g;
                        line[i + 2] = b;
                        line[i + 3] = a;
                    }
                }
            }
            else
            {
                // Int rows pack ARGB: a = 255, r = 255, g = 128, b = 0 give 0xFFFF8000.
                Int32 pixelValue = (a << 24) + (r << 16) + (g << 8) + b;

                int[][] bmp = (object)Bitmap as int[][];

                foreach (int[] line in bmp)
                {
                    for (int i = 0; i < line.Length; i++)
                    {
                        line[i] = pixelValue;
                    }
                }
            }
        }

        /// <summary>
        /// When SplitTeltanex is set, pixels are composited over white and made opaque; for int
        /// storage the packing is also changed from ARGB to RGBA.
        /// </summary>
        internal override void AttachDatabase()
        {
            if (typeof(T) == typeof(byte))
            {
                if (SplitTeltanex)
                {
                    byte[][] bmp = (object)Bitmap as byte[][];
                    byte r, g, b, a;
                    int alphaMul;

                    foreach (byte[] line in bmp)
                    {
                        for (int i = 0; i < line.Length; i += 4)
                        {
                            a = line[i + 3];

                            // Opaque pixels are left alone; fully transparent ones become opaque
                            // white.
                            if (a >= 255)
                                continue;

                            if (a == 0)
                            {
                                line[i] = line[i + 1] = line[i + 2] = line[i + 3] = 255;
                                continue;
                            }

                            r = line[i];
                            g = line[i + 1];
                            b = line[i + 2];

                            // Blends with white as (a * c + (256 - a) * 255) >> 8: a = 128 turns 0
                            // into 127 and keeps 255 at 255, and a = 1 turns 0 into 254.
                            alphaMul = (256 - a) * 255;

                            r = (byte)((a * r + alphaMul) >> 8);
                            g = (byte)((a * g + alphaMul) >> 8);
                            b = (byte)((a * b + alphaMul) >> 8);

                            line[i] = r;
                            line[i + 1] = g;
            				line[i + 2] = b;
                            line[i + 3] = 255;
                        }
                    }
                }
            }
            else
            {
                byte r, g, b, a;
                int alphaMul;
                int[][] bmp = (object)Bitmap as int[][];
                // SplitTeltanex only decides between blending and a plain repack; both leave int
                // rows packed as RGBA.
                if (SplitTeltanex)
                {
                    for (int k = 0; k < bmp.Length; k++)
                    {
                        int[] line = bmp[k];
                        for (int i = 0; i < line.Length; i++)
                        {
                            // Unpacks ARGB with alpha in the top byte; the byte cast keeps the low
                            // eight bits of the shifted value.
                            r = (byte)((line[i] >> 16) & 0xFF);
                            g = (byte)((line[i] >> 8) & 0xFF);
                            b = (byte)(line[i] & 0xFF);
                            a = (byte)(line[i] >> 24);

                            if (a < 255)
                            {
                                if (a == 0)
                                {
                                    r = g = b = a = 255;
                                }
                                else
                                {
                                    alphaMul = (256 - a) * 255;
                                    r = (byte)((a * r + alphaMul) >> 8);
                                    g = (byte)((a * g + alphaMul) >> 8);
                                    b = (byte)((a * b + alphaMul) >> 8);
                                }
                            }

                            // Repacks as RGBA with alpha 255, after the same blend with white used
                            // for byte rows.
                            line[i] = (r << 24) + (g << 16) + (b << 8) + 255;
                        }
                    }
                }
                else
                {        
                    for (int k = 0; k < bmp.Length; k++)
                    {
                        int[] line = bmp[k];
                        for (int i = 0; i < line.Length; i++)
                        {
                            a = (byte)((line[i] >> 24) & 0xFF);
                            r = (byte)((line[i] >> 16) & 0xFF);
                            g = (byte)((line[i] >> 8) & 0xFF);
                            b = (byte)(line[i] & 0xFF);

                            // Without SplitTeltanex only the byte order changes, from ARGB to RGBA;
                            // alpha is kept.
                            line[i] = (r << 24) + (g << 16) + (b << 8) + a;
                        }
                    }
                }
            }
        }

        internal override bool SearchView(int versionCache, int rootContainer)
        {
            T[][] bmp = Bitmap;
            // Row length is compared in elements: at width 50, byte rows need 200 bytes and int
            // rows 50 ints.
            return (bmp.Length >= rootContainer) && !(bmp[0].Length < versionCache * pixelSize);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // Returns the same kind of surface, with x and y in Bounds coordinates. Byte rows
            // scale the column offset by 4, int rows use it directly; without copyData the new
            // rows are not filled here.
            PdfRgbaStripRenderingSurface<T> surface = new PdfRgbaStripRenderingSurface<T>(x, y, width, height);

            if (copyData)
            {
                if (typeof(T) == typeof(byte))
                {
                    byte[][] sourceBmp = (object)Bitmap as byte[][];
                    byte[][] newBmp = (object)surface.Bitmap as byte[][];

                    for (int i = 0; i < height; i++)
                    {
                        Array.Copy(sourceBmp[y - Bounds.Y1 + i], (x - Bounds.X1) * 4, newBmp[i], 0, width * 4);
                    }
                }
                else
                {
                    int[][] sourceBmp = (object)Bitmap as int[][];
                    int[][] newBmp = (object)surface.Bitmap as int[][];

                    for (int i = 0; i < height; i++)
                    {
                        Array.Copy(sourceBmp[y - Bounds.Y1 + i], (x - Bounds.X1), newBmp[i], 0, width);
                    }
                }
            }

            return surface;
        }

        internal LineSite DisconnectNetwork()
        {
            // Gray-plus-alpha copy with the same origin and size; it needs byte rows, as the
            // as-cast gives null for int rows. Gray uses the BT.601 luma weights and truncates, so
            // pure red gives 76.245, stored as 76; alpha is copied unchanged.
            LineSite surface = new LineSite(Bounds.X1, Bounds.Y1, Bounds.Width, Bounds.Height);
            
            byte[][] organizeTable = (object)Bitmap as byte[][];
            byte[][] buildBmp = surface.Bitmap;
            int recoverHead= Width * Height;

            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    buildBmp[y][2 * x + 0] = (byte)(0.299 * organizeTable[y][4 * x + 0] + 0.587 * organizeTable[y][4 * x + 1] + 0.114 * organizeTable[y][4 * x + 2]);
                    buildBmp[y][2 * x + 1] = organizeTable[y][4 * x + 3];
                }
            }

            return surface;
        }

        internal override void SortCommand(Stream versionCache, int[] rootContainer, int[] containerCache)
        {
            byte[][] oCache;

            // Byte rows are written as stored, Width * 4 bytes each, with their start position in
            // rootContainer and their length in containerCache.
            if (typeof(T) == typeof(byte))
            {
                oCache = (object)Bitmap as byte[][];
                for (int i = 0; i < Height; i++)
                {
                    rootContainer[i] = (int)versionCache.Position;
                    versionCache.Write(oCache[i], 0, Width * 4);
                    containerCache[i] = Width * 4;
                }
            }
            else
            {
                byte tempByte;
                byte[] lineData = new byte[Width * 4];

                int[][] oInt = (object)Bitmap as int[][];

                for (int i = 0; i < Height; i++)
                {
                    // Int rows are copied to bytes and each four-byte group is reversed. On a
                    // little-endian host an int packed as RGBA by AttachDatabase lies in memory as
                    // A, B, G, R, so the reversal yields R, G, B, A bytes; lineData is reused for
                    // every row.
                    Buffer.BlockCopy(oInt[i], 0, lineData, 0, Width * 4);

                    for (int j = 0; j < lineData.Length; j+= 4)
                    {
                        tempByte = lineData[j + 3];
                        lineData[j + 3] = lineData[j + 0];
                        lineData[j + 0] = tempByte;

                        tempByte = lineData[j + 1];
                        lineData[j + 1] = lineData[j + 2];
                        lineData[j + 2] = tempByte;
                    }

                    rootContainer[i] = (int)versionCache.Position;
                    versionCache.Write(lineData, 0, Width * 4);
                    containerCache[i] = Width * 4;
                }
            }
        }

        internal override void RegisterTreeNode(Stream versionCache, TiffCompression rootContainer, int[] containerCache, int[] cancelEnabled)
        {
            // Each row is encoded from its first Width * 4 bytes, by FlateEncode for Deflate and a
            // fresh LzwFilter for any other value; containerCache gets each row's start position
            // and cancelEnabled its encoded length.
            int lineWidth = Bounds.Width * 4;
            int h = Bounds.Height;
            byte[][] imgTable;

            if (typeof(T) == typeof(byte))
            {
                imgTable = (object)Bitmap as byte[][];

                if (rootContainer == TiffCompression.Deflate)
                {
                    for (int l = 0; l < h; l++)
                    {
                        containerCache[l] = (int)versionCache.Position;
                        MemoryStream line = new MemoryStream(imgTable[l], 0, lineWidth);
                        long encodedCount = Filter.FlateEncode(line, versionCache);
                        // Moves the stream past the reported count so the next row starts right
                        // after this one.
                        versionCache.Position = containerCache[l] + encodedCount;
                        cancelEnabled[l] = (int)encodedCount;
                    }
                }
                else
                {
                    for (int l = 0; l < h; l++)
                    {
                        containerCache[l] = (int)versionCache.Position;
                        MemoryStream line = new MemoryStream(imgTable[l], 0, lineWidth);
                        LzwFilter lzwFilter = new LzwFilter(new PdfCosDictionary());
                        lzwFilter.Encode(line, versionCache);
                        cancelEnabled[l] = (int)(versionCache.Position - containerCache[l]);
                    }
                }
            }
            else
            {
                byte tempByte;
                byte[] lineData = new byte[lineWidth];

                int[][] imgInt = (object)Bitmap as int[][];

                if (rootContainer == TiffCompression.Deflate)
                {
                    for (int l = 0; l < h; l++)
                    {
                        containerCache[l] = (int)versionCache.Position;

                        // Same reversal of each four-byte group as in SortCommand, done before
                        // encoding.
                        Buffer.BlockCopy(imgInt[l], 0, lineData, 0, lineWidth);

                        for (int j = 0; j < lineData.Length; j += 4)
                        {
                            tempByte = lineData[j + 3];
                            lineData[j + 3] = lineData[j + 0];
                            lineData[j + 0] = tempByte;

                            tempByte = lineData[j + 1];
                            lineData[j + 1] = lineData[j + 2];
                            lineData[j + 2] = tempByte;
                        }

                        MemoryStream line = new MemoryStream(lineData);
                        long encodedCount = Filter.FlateEncode(line, versionCache);
                        versionCache.Position = containerCache[l] + encodedCount;
                        cancelEnabled[l] = (int)encodedCount;
                    }
                }
                else
                {
                    for (int l = 0; l < h; l++)
                    {
                        containerCache[l] = (int)versionCache.Position;

                        Buffer.BlockCopy(imgInt[l], 0, lineData, 0, lineWidth);

                        for (int j = 0; j < lineData.Length; j += 4)
                        {
                            tempByte = lineData[j + 3];
                            lineData[j + 3] = lineData[j + 0];
                            lineData[j + 0] = tempByte;

                            tempByte = lineData[j + 1];
                            lineData[j + 1] = lineData[j + 2];
                            lineData[j + 2] = tempByte;
                        }

                        // lineData holds exactly one row, so the stream covers Width * 4 bytes.
                        MemoryStream line = new MemoryStream(lineData);
                        LzwFilter lzwFilter = new LzwFilter(new PdfCosDictionary());
                        lzwFilter.Encode(line, versionCache);
                        cancelEnabled[l] = (int)(versionCache.Position - containerCache[l]);
                    }
                }
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies Width * 4 bytes of stored row y into buffer at offset, reversing each
            // four-byte group for int rows as SortCommand does; count is not used, so buffer must
            // hold offset + Width * 4 bytes.
            int lineWidth = Bounds.Width * 4;
            byte[][] oCache;
            
            if (typeof(T) == typeof(byte)) 
            {
                oCache = (object)Bitmap as byte[][];
                Buffer.BlockCopy(oCache[y], 0, buffer, offset, lineWidth);
            }
            else
            {
                byte tempByte;
                int[][] oInt = (object)Bitmap as int[][];

                Buffer.BlockCopy(oInt[y], 0, buffer, offset, lineWidth);

                for (int i = offset; i < (lineWidth + offset); i+= 4)
                {
                    tempByte = buffer[i + 3];
                    buffer[i + 3] = buffer[i + 0];
                    buffer[i + 0] = tempByte;

                    tempByte = buffer[i + 1];
                    buffer[i + 1] = buffer[i + 2];
                    buffer[i + 2] = tempByte;
                }
            }
        }
    }
}
