/*
 * Gray surface stored in one flat byte array of interleaved gray and alpha bytes, row after row,
 * with Width * 2 bytes per row. DeleteGroup reallocates the array and sets Bounds, and the
 * constructors call it. The other members clear, recolour, scale alpha, copy sub-rectangles into
 * new surfaces and write the raw bytes to a stream.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class RegistryEventArgs : PdfByteRenderingSurface
    {
        /// <summary>
        /// Only this constructor sets hasAlphaChannel to true, after the chained one has allocated
        /// the array.
        /// </summary>
        internal RegistryEventArgs(int width, int height)
            : this(0, 0, width, height)
        {
            hasAlphaChannel = true;
        }

        internal RegistryEventArgs()
        {
            DeleteGroup(0, 0, 0, 0);
        }

        internal RegistryEventArgs(int x, int y, int width, int height)
        {
            DeleteGroup(x, y, width, height);
        }

        internal override void DeleteGroup(int x, int y, int width, int height)
        {
            // Drops any earlier pixels; a zero-size call leaves an empty array with Bounds
            // covering no area.
            bitmap = new byte[width * height * 2];
            channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void FormatBitmap(int count)
        {
            wrapperAvailable = new DiskProvider[count];
            for (int i = 0; i < count; i++)
            {
                wrapperAvailable[i] = new DiskProvider(this);
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)(argb >> 16 & 0xff);
            byte g = (byte)(argb >> 8 & 0xff);
            byte b = (byte)(argb & 0xff);

            byte newGray = (byte)((r + g + b) / 3);

            // Walks Width * Height pixels two bytes at a time, replacing gray only where alpha is
            // nonzero.
            for (int i = 0; i < Width * Height * 2; i += 2)
            {
                if (bitmap[i + 1] != 0)
                {
                    bitmap[i] = newGray;
                }
            }
        }

        internal override void ProcessCondition()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            RegistryEventArgs surface = new RegistryEventArgs(x, y, width, height);

            if (copyData)
            {
                for (int y1 = 0; y1 < height; y1++)
                {
                    // Offsets are relative to Bounds and doubled for two bytes per pixel. With
                    // Width 100, Bounds at 0, x 10 and y 5, the first row starts at byte (5 * 100
                    // + 10) * 2 = 1020.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + y1) * Width + (x - Bounds.X1)) * 2, surface.bitmap, y1 * width * 2, width * 2);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            byte gray = (byte)((r + g + b) / 3);

            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = gray;
                bitmap[i + 1] = a; //for gray and alpha image alpha channel is at second byte 
            }
        }

        internal override void RegisterOutline(Stream stream)
        {
            // Writes Width * Height * 2 bytes, the gray and alpha pair of every pixel.
            stream.Write(bitmap, 0, Width * Height * 2);
        }

        internal override bool IncreaseXmlFile(int width, int height)
        {
            // True when the array can hold width by height pixels, e.g. 200 bytes fit 10 by 10.
            return width * height * 2 <= bitmap.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // Full alpha at factor 255 stays 255, and 0 stays 0.
                bitmap[i + 1] = (byte)((255 + bitmap[i + 1] * alpha) >> 8);
            }
        }
    }
}
