/*
 * Keeps an image as three bytes per pixel in red, green, blue order with no alpha. Because that
 * order matches the four-byte RGBA values the public accessors exchange, pixels move with
 * Array.Copy: three bytes are copied, and alpha is dropped on write or filled with 255 on read.
 * PublishPath sets up the storage and Bounds for every constructor. The other overrides derive
 * compatible surfaces, drawing helpers and readers, write or replace the raw array, and test
 * whether a size fits.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Render.Win;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfRgbByteRenderingSurface : PdfByteRenderingSurface
    {
        // constructor
        public PdfRgbByteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
            // Only this constructor clears hasAlphaChannel, after the chained constructor has
            // built the storage.
            hasAlphaChannel = false;
        }

        // constructor
        public PdfRgbByteRenderingSurface()
        {
            PublishPath(0, 0, 0, 0);
        }

        // constructor
        internal PdfRgbByteRenderingSurface(int x, int y, int width, int height)
        {
            PublishPath(x, y, width, height);
        }

        // method
        internal override void PublishPath(int x, int y, int width, int height)
        {
            // Example: x 10, y 5, width 4, height 2 gives a 24-byte bitmap and Bounds from (10, 5)
            // to (14, 7). Any earlier bitmap is replaced.
            childManager = width;
            lastId = height;
            bitmap = new byte[width * height * 3];
            channelCount = 4;
            colorSpace = new MivaFen.Graphics.PdfRgbColorSpace();
            type = PdfRenderingSurfaceType.RgbByte;
            Bounds = new Core.BoundingBox(x, y, x + childManager, y + lastId);
        }

        // method
        internal override PdfRenderingSurface ViewOutline()
        {
            // The initializer swaps in this bitmap and Bounds, so both surfaces share the same
            // pixel array.
            return new PdfRgbByteRenderingSurface(childManager, lastId) { bitmap = bitmap, Bounds = Bounds };
        }

        // method
        internal override ConnectionInfo RebuildVector(byte[] color)
        {
            return new SolutionTree(this, color);
        }

        // method
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfRgbaByteRenderingSurface surface = new PdfRgbaByteRenderingSurface(x, y, width, height);

            if (copyData)
            {
                int i = 0, j = 0;

                for (int y1 = 0; y1 < height; y1++)
                {
                    for (int x1 = 0; x1 < width; x1++)
                    {
                        // The source pixel is found from x and y directly, not relative to Bounds,
                        // while the target is packed at the given width. Each pixel gains alpha
                        // 255.
                        j = 3 * ((y1 + y) * childManager + (x1 + x));
                        i = 4 * (y1 * width + x1);

                        surface.Bitmap[i] = bitmap[j];
                        surface.Bitmap[i + 1] = bitmap[j + 1];
                        surface.Bitmap[i + 2] = bitmap[j + 2];
                        surface.Bitmap[i + 3] = 255;
                    }
                }
            }

            return surface;
        }

        // method
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            int i;

            // a is ignored because each pixel stores only three bytes.
            for (i = 0; i < bitmap.Length; i += 3)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
            }
        }

        // method
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // Row-major index: width 4, x 1, y 2 gives byte 27.
            int i = 3 * (y * childManager + x);

            Array.Copy(bitmap, i, color, colorOffset, 3);
            color[colorOffset + 3] = 255;
            return channelCount;
        }

        // method
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
            int i = 3 * (y * childManager + x);

            // Only red, green and blue are copied, and the alpha byte at colorOffset + 3 is
            // skipped.
            Array.Copy(color, colorOffset, bitmap, i, 3);
        }

        // method
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int i = 3 * (y * childManager + x);

            for (int x1 = 0; x1 < width; x1++)
            {
                // The span advances four bytes per pixel and the bitmap three, so each pixel gets
                // a filled-in alpha of 255.
                Array.Copy(bitmap, i, span, spanOffset, 3);

                span[spanOffset + 3] = 255;
                i += 3;
                spanOffset += 4;
            }
        }

        // method
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int i = 3 * (y * childManager + x);

            for (int x1 = 0; x1 < width; x1++)
            {
                // Each four-byte span entry loses its alpha byte here.
                Array.Copy(span, spanOffset, bitmap, i, 3);

                spanOffset += 4;
                i += 3;
            }
        }

        // method
        internal override void TestDialog(Stream stream)
        {
            // Writes only the image's width * height * 3 bytes, even if the array is larger.
            stream.Write(bitmap, 0, childManager * lastId * 3);
        }

        // method
        internal override SolutionInfo NavigateAssistant()
        {
            return new MemoryList(this);
        }

        // method
        internal override XmlFileConverter FindMethod()
        {
            return new SelectionDictionary(this);
        }

        // method
        internal override bool BuildAddin(int width, int height)
        {
            // True when an image of that size fits in the current array.
            return width * height * 3 <= bitmap.Length;
        }

        // method
        internal override void DetachSelection(object data)
        {
            // Any type other than byte[] makes the cast throw. Width, height and Bounds are left
            // unchanged.
            bitmap = (byte[])data;
        }
    }
}
