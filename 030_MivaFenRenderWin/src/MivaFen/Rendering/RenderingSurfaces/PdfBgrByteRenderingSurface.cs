/*
 * Keeps an image as three bytes per pixel in blue, green, red order with no alpha. Its public
 * pixel and span methods exchange four-byte red, green, blue, alpha values and reverse the byte
 * order on every call. PublishPath sets up the storage and Bounds for each constructor. The other
 * overrides derive compatible surfaces, drawing helpers and readers from it, write or replace the
 * raw array, and test whether a size fits.
 */
using System.ComponentModel;
using System.IO;
using MivaFen.Render.Win;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfBgrByteRenderingSurface : PdfByteRenderingSurface
    {
        // constructor
        public PdfBgrByteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
            // Only this constructor clears hasAlphaChannel, and it does so after the chained
            // constructor has set up the storage.
            hasAlphaChannel = false;
        }

        // constructor
        public PdfBgrByteRenderingSurface()
        {
            PublishPath(0, 0, 0, 0);
        }

        // constructor
        internal PdfBgrByteRenderingSurface(int x, int y, int width, int height)
        {
            PublishPath(x, y, width, height);
        }

        // method
        internal override void PublishPath(int x, int y, int width, int height)
        {
            // childManager and lastId hold width and height. Example: x 10, y 5, width 4, height 2
            // gives a 24-byte bitmap and Bounds from (10, 5) to (14, 7). Any earlier bitmap is
            // replaced.
            childManager = width;
            lastId = height;
            bitmap = new byte[width * height * 3];
            channelCount = 4;
            colorSpace = new MivaFen.Graphics.PdfRgbColorSpace();
            type = PdfRenderingSurfaceType.BgrByte;
            Bounds = new Core.BoundingBox(x, y, x + childManager, y + lastId);
        }

        // method
        internal override PdfRenderingSurface ViewOutline()
        {
            // The constructor allocates an array, which the initializer then replaces with this
            // bitmap, so both surfaces share the same pixels and Bounds.
            return new PdfBgrByteRenderingSurface(childManager, lastId) { bitmap = bitmap, Bounds = Bounds };
        }

        // method
        internal override ConnectionInfo RebuildVector(byte[] color)
        {
            return new SolutionTree(this, color);
        }

        //method
        internal override void LoadForm()
        {
            byte temp;

            // Swaps the first and third byte of each pixel in place, turning blue-green-red into
            // red-green-blue and back. Two calls restore the data.
            for (int i = 0; i < bitmap.Length; i += 3)
            {
                temp = bitmap[i];
                bitmap[i] = bitmap[i + 2];
                bitmap[i + 2] = temp;
            }
        }

        // method
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfBgraByteRenderingSurface surface = new PdfBgraByteRenderingSurface(x, y, width, height);

            if (copyData)
            {
                int i = 0, j = 0;

                for (int y1 = 0; y1 < height; y1++)
                {
                    for (int x1 = 0; x1 < width; x1++)
                    {
                        // The source index uses x and y directly as pixel positions in this
                        // bitmap, not relative to Bounds. The target is a packed four-byte row of
                        // the given width. Bytes are copied in stored order, and alpha is set to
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

            // a is ignored because the storage has no alpha byte.
            for (i = 0; i < bitmap.Length; i += 3)
            {
                bitmap[i] = b;
                bitmap[i + 1] = g;
                bitmap[i + 2] = r;
            }
        }

        // method
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // Row-major index: width 4, x 1, y 2 gives byte 3 * (2 * 4 + 1) = 27.
            int i = 3 * (y * childManager + x);

            color[colorOffset] = bitmap[i + 2];
            color[colorOffset + 1] = bitmap[i + 1];
            color[colorOffset + 2] = bitmap[i];
            color[colorOffset + 3] = 255;
            return channelCount;
        }

        // method
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
            int i = 3 * (y * childManager + x);

            // The alpha byte at colorOffset + 3 is not read.
            bitmap[i] = color[colorOffset + 2];
            bitmap[i + 1] = color[colorOffset + 1];
            bitmap[i + 2] = color[colorOffset];
        }

        // method
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int i = 3 * (y * childManager + x);

            for (int x1 = 0; x1 < width; x1++)
            {
                span[spanOffset] = bitmap[i + 2];
                span[spanOffset + 1] = bitmap[i + 1];
                span[spanOffset + 2] = bitmap[i];
                span[spanOffset + 3] = 255;

                spanOffset += 4;
                i += 3;
            }
        }

        // method
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int i = 3 * (y * childManager + x);

            while (width-- > 0)
            {
                bitmap[i] = span[spanOffset + 2];
                bitmap[i + 1] = span[spanOffset + 1];
                bitmap[i + 2] = span[spanOffset];

                spanOffset += 4;
                i += 3;
            }
        }

        // method
        internal override void TestDialog(Stream stream)
        {
            // Writes only the width * height * 3 bytes of the image, even when the array is
            // larger.
            stream.Write(bitmap, 0, childManager * lastId * 3);
        }

        // method
        internal override SolutionInfo NavigateAssistant()
        {
            return new DialogTree(this);
        }

        // method
        internal override XmlFileConverter FindMethod()
        {
            return new AssistantType(this);
        }

        // method
        internal override bool BuildAddin(int width, int height)
        {
            // True when width * height * 3 bytes fit in the current array.
            return width * height * 3 <= bitmap.Length;
        }

        // method
        internal override void DetachSelection(object data)
        {
            // Replaces the storage with the given array, which must be a byte[] or the cast
            // throws. Width, height and Bounds stay as they were.
            bitmap = (byte[])data;
        }
    }
}
