/*
 * Implements a byte surface that stores two bytes per pixel, a grey level followed by an alpha
 * value, in one row-major array of Width * Height * 2 bytes. Colour inputs are reduced to grey by
 * averaging red, green and blue with integer division. The alpha byte decides which pixels a
 * recolour touches. CreateCompatibleSurface copies a sub-rectangle row by row, and
 * ExtractAssistant writes the raw pairs to a stream.
 */
using System;
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class DriveFactory : PdfByteRenderingSurface
    {
        /// <summary>
        /// Only this constructor sets hasAlphaChannel; the four-argument constructor it chains to
        /// does not.
        /// </summary>
        internal DriveFactory(int width, int height)
            : this(0, 0, width, height)
        {
            hasAlphaChannel = true;
        }

        internal DriveFactory()
        {
            CloneRegistry(0, 0, 0, 0);
        }

        internal DriveFactory(int x, int y, int width, int height)
        {
            CloneRegistry(x, y, width, height);
        }

        internal override void CloneRegistry(int x, int y, int width, int height)
        {
            bitmap = new byte[width * height * 2];
            channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void TestLine(int count)
        {
            // Creates one ProcessSite per requested count, each bound to this surface.
            currentContainer = new ProcessSite[count];
            for (int i = 0; i < count; i++)
            {
                currentContainer[i] = new ProcessSite(this);
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 0xFF);
            byte g = (byte)((argb >> 8) & 0xFF);
            byte b = (byte)(argb & 0xFF);
            // For example, 0xFF808040 gives red 128, green 128 and blue 64, so grey is 320 / 3 =
            // 106.
            byte greyColor = (byte)((r + g + b) / 3);
            for (int i = 0; i < Width * Height * 2; i += 2)
            {
                // Only pixels with non-zero alpha take the new grey, and their alpha bytes are
                // left unchanged.
                if (bitmap[i + 1] != 0)
                    bitmap[i] = greyColor;
            }
        }

        internal override void AddForm()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            DriveFactory newSurface = new DriveFactory(x, y, width, height);
            if (copyData)
            {
                for (int row = 0; row < height; ++row)
                {
                    // The source offset is relative to this surface's Bounds. For example, Bounds
                    // starting at (10, 20) with Width 100 and a request at x = 15, y = 25 start
                    // row 0 at ((25 - 20) * 100 + 5) * 2 = 1010. Array.Copy throws if the
                    // rectangle reaches past this buffer.
                    System.Array.Copy(bitmap, ((y - Bounds.Y1 + row) * Width + (x - Bounds.X1)) * 2, newSurface.bitmap, row * width * 2, width * 2);
                }
            }

            return newSurface;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            byte grey = (byte)((r + g + b) / 3);
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = grey;
                bitmap[i + 1] = a;
            }
        }

        internal override void ExtractAssistant(Stream stream)
        {
            // Writes Width * Height * 2 bytes, the whole buffer, starting from the first byte.
            stream.Write(bitmap, 0, Width * Height * 2);
        }

        internal override bool RebuildTreeNode(int width, int height)
        {
            // Reports whether the existing buffer already holds width * height grey-alpha pairs;
            // for example, 10 x 10 needs 200 bytes.
            return width * height * 2 <= bitmap.Length;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // For example, alpha 128 on a stored 200 gives (255 + 25600) >> 8 = 100, while
                // alpha 255 on 255 gives (255 + 65025) >> 8 = 255.
                bitmap[i + 1] = (byte)(((255 + bitmap[i + 1] * alpha) >> 8));
            }
        }
    }
}
