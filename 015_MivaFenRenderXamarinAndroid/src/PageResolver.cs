/*
 * An int-per-pixel surface tagged BgraInt that follows the RGBA int surface for construction,
 * region copies, Clear and buffer reuse, but with its own byte shuffles. OpenTreeNode reverses the
 * four bytes of each int. With SplitTeltanex set, it instead flattens partial alpha onto white and
 * forces the low byte to 255. SortContext writes bits 8-15, 16-23, 24-31 and then 0-7 of each int
 * in chunks, and ReadProcessedImageLine rotates each copied pixel's bytes by one.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class PageResolver : PdfIntRenderingSurface
    {
        internal PageResolver()
            : this(0, 0, 0, 0)
        {
        }

        internal PageResolver(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal PageResolver(int x, int y, int width, int height)
        {
            OpenReference(x, y, width, height);
        }

        internal PageResolver(int[] bitmap, int x, int y, int width, int height)
        {
            TestOptions(bitmap, x, y, width, height);
        }

        internal override void OpenReference(int x, int y, int width, int height)
        {
            // Passing null makes TestOptions allocate a zeroed buffer of width × height ints.
            TestOptions(null, x, y, width, height);
        }

        internal void TestOptions(int[] bitmap, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            this.bitmap = bitmap;

            if (bitmap == null)
            this.bitmap = new int[width * height];

            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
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

                    // The top byte is again the blend weight; zero turns the other three bytes
                    // into 255.
                    if (r < 255)
                    {
                        if (r == 0)
                        {
                            g = b = a = 255;
                        }
                        else
                        {
                            int tmp = (256 - r) * 255;

                            a = (byte)(r * a + tmp >> 8);
                            b = (byte)(r * b + tmp >> 8);
                            g = (byte)(r * g + tmp >> 8);
                        }  
                    }

                    // Bits 0-7 move to the top, 8-15 to 16-23 and 16-23 to 8-15, and the low byte
                    // is forced to 255. For example, 0x80112233 blends to 0x999088FF.
                    bitmap[i] = (g << 24) + (b << 16) + (a << 8) + 255;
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

                    // Without blending this is a full byte reversal, so 0xAABBCCDD becomes
                    // 0xDDCCBBAA.
                    bitmap[i] = (g << 24) + (b << 16) + (a << 8) + r;
                }
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new PageResolver(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Offsets count ints, as in the RGBA int surface.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)), surface.bitmap, i * width, width);
                }
            }

            return surface;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Uses the same ARGB packing as the RGBA int surface.
            int pixel = (a << 24) + (r << 16) + (g << 8) + b;

            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = pixel;
            }
        }

        internal override void SortContext(Stream documentStream)
        {
            // Converts up to 8192 ints per pass into a 32768-byte buffer; an empty buffer skips
            // the loop.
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
                    // Bits 8-15 are written first and bits 0-7 last, so 0xAABBCCDD goes out as CC,
                    // BB, AA, DD.
                    result[byteCount * 4] = (byte)((bitmap[imageIndex] >> 8) & 0xFF);
                    result[byteCount * 4 + 1] = (byte)((bitmap[imageIndex] >> 16) & 0xFF);
                    result[byteCount * 4 + 2] = (byte)((bitmap[imageIndex] >> 24) & 0xFF);
                    result[byteCount * 4 + 3] = (byte)(bitmap[imageIndex] & 0xFF);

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
            // Counts ints, not bytes.
            return width * height <= bitmap.Length;
        }

        internal override void AttachAspect(object obj)
        {
            bitmap = (int[])obj;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int width = Bounds.Width * channelCount;

            Buffer.BlockCopy(Bitmap, y * width, buffer, offset, width);

            byte r;

            // Each four-byte group rotates left by one, so bytes (b0, b1, b2, b3) become (b1, b2,
            // b3, b0).
            for (int i = offset; i < width + offset; i += 4)
            {
                r = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = r;
            }
        }
    }
}
