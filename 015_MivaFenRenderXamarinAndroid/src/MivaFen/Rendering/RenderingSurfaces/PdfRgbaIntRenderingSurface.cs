/*
 * Keeps each pixel as one int, so Width × Height ints hold the image and channel bytes are taken
 * out with shifts and masks. Clear packs alpha into the top byte, followed by red, green and blue.
 * OpenTreeNode rotates every int left by one byte, and with SplitTeltanex set it first flattens
 * partial alpha onto white, using the top byte as the weight. SortContext writes each int low byte
 * first in chunks, and ReadProcessedImageLine reverses the four bytes of each pixel as it copies a
 * row.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfRgbaIntRenderingSurface : PdfIntRenderingSurface
    {
        public PdfRgbaIntRenderingSurface()
            : this(0, 0, 0, 0)
        {
        }

        public PdfRgbaIntRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfRgbaIntRenderingSurface(int[] bitmap, int x, int y, int width, int height)
        {
            // Uses the caller's array as the buffer; passing null allocates a zeroed one instead.
            TestOptions(bitmap, x, y, width, height);
        }

        internal PdfRgbaIntRenderingSurface(int x, int y, int width, int height)
        {
            OpenReference(x, y, width, height);
        }

        internal override void OpenReference(int x, int y, int width, int height)
        {
            TestOptions(new int[width * height], x, y, width, height);
        }

        internal void TestOptions(int[] bitmap, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            this.bitmap = bitmap;

            // A non-null array is taken as given, with no check that it holds width × height ints.
            if (bitmap == null)
            this.bitmap = new int[width * height];

            channelCount = 4;
            type = PdfRenderingSurfaceType.RgbaInt;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void OpenTreeNode()
        {
            byte a, b, g, r;

            if (SplitTeltanex)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    a = (byte)(bitmap[i] >> 16 & 0xff);
                    b = (byte)(bitmap[i] >> 8 & 0xff);
                    g = (byte)(bitmap[i] & 0xff);
                    r = (byte)((bitmap[i] >> 24) & 0xff);

                    // The top byte is the blend weight. Zero turns all four bytes into 255, and
                    // any other value below 255 blends the other three toward 255 as the byte
                    // surfaces do.
                    if (r < 255)
                    {
                        if (r == 0)
                        {
                            g = b = a = r = 255;
                        }
                        else
                        {
                            int tmp = (256 - r) * 255;

                            a = (byte)(r * a + tmp >> 8);
                            b = (byte)(r * b + tmp >> 8);
                            g = (byte)(r * g + tmp >> 8);
                        }

                    }

                    // Repacking moves bits 16-23 to the top, 8-15 to 16-23, 0-7 to 8-15 and the
                    // old top byte to the bottom, so 0xFF112233 becomes 0x112233FF.
                    bitmap[i] = (a << 24) + (b << 16) + (g << 8) + r;
                }
            }
            else
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    r = (byte)((bitmap[i] >> 24) & 0xff);
                    a = (byte)(bitmap[i] >> 16 & 0xff);
                    b = (byte)((bitmap[i] >> 8) & 0xff);
                    g = (byte)(bitmap[i] & 0xff);

                    // Applies the same one-byte rotation without blending, so 0x80112233 becomes
                    // 0x11223380.
                    bitmap[i] = (a << 24) + (b << 16) + (g << 8) + r;
                }
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new PdfRgbaIntRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Offsets here count ints rather than bytes, so no channel factor appears.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)), surface.bitmap, i * width, width);
                }
            }

            return surface;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // With a = 255, r = 255 and g = b = 0, this gives 0xFFFF0000. An alpha of 128 or more
            // makes the int negative but still gives the intended bit pattern.
            int pixel = (a << 24) + (r << 16) + (g << 8) + b;

            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = pixel;
            }
        }

        internal override void SortContext(Stream documentStream)
        {
            // Converts up to 8192 ints per pass into a 32768-byte buffer, four bytes each. For
            // example, 10000 pixels go out as 8192 and then 1808, and an empty buffer writes
            // nothing.
            int chunkSize = Math.Min(8192, bitmap.Length);

            int count = bitmap.Length;

            int imageIndex = 0;

            int byteCount = 0;

            byte[] result = new byte[32768];

            while (count > 0)
            {
                byteCount = 0;

                for (int i = 0; i < chunkSize; i++)
                {
                    // Bytes go out low byte first, so 0xAABBCCDD is written as DD, CC, BB, AA.
                    result[byteCount * 4] = (byte)(bitmap[imageIndex] & 0xFF);
                    result[byteCount * 4 + 1] = (byte)((bitmap[imageIndex] >> 8) & 0xFF);
                    result[byteCount * 4 + 2] = (byte)((bitmap[imageIndex] >> 16) & 0xFF);
                    result[byteCount * 4 + 3] = (byte)((bitmap[imageIndex] >> 24) & 0xFF);

                    imageIndex++;
                    byteCount++;
                }

                documentStream.Write(result, 0, byteCount * 4);

                count -= chunkSize;

                chunkSize = Math.Min(8192, count);
            }
        }

        internal override bool SearchView(int width, int height)
        {
            // Counts ints, so a 10 × 10 request needs 100 elements.
            return width * height <= bitmap.Length;
        }

        internal override void AttachAspect(object obj)
        {
            // Anything but an int array makes the cast throw InvalidCastException.
            bitmap = (int[])obj;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int width = Bounds.Width * channelCount;

            // Buffer.BlockCopy measures in bytes, so a row of Width four-channel pixels is Width ×
            // 4 bytes and row y starts y times that far in.
            Buffer.BlockCopy(Bitmap, y * width, buffer, offset, width);

            byte r;
            
            for (int i = offset; i < width + offset; i+=4)
            {
                // Swapping byte 0 with 3 and byte 1 with 2 reverses each pixel's four bytes.
                r = buffer[i + 3];
                buffer[i + 3] = buffer[i];
                buffer[i] = r;
                r = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = r;
            }
        }
    }
}
