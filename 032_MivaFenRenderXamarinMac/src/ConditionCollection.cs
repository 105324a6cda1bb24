/*
 * Keeps a pixel surface as one 32-bit int per pixel, with alpha in the top byte, red, green and
 * blue below it, as Clear packs them. The FreePlugin method sets the width, height, buffer and
 * bounds, and every constructor goes through it. CheckDevice reorders the bytes of each pixel in
 * place, and when AddFunction is set it also blends the pixel over white and makes it opaque. The
 * other members copy sub-regions, fill the surface, test its capacity, or write the pixels out as
 * bytes, whole or one row at a time.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Rendering.Core;

    internal class ConditionCollection : PdfIntRenderingSurface
    {
        internal ConditionCollection(int width, int height) : this(0, 0, width, height)
        {
        }

        internal ConditionCollection()
        {
            FreeStub(0, 0, 0, 0);
        }

        internal ConditionCollection(int x, int y, int width, int height)
        {
            FreeStub(x, y, width, height);
        }

        internal ConditionCollection(int[] data, int x, int y, int width, int height)
        {
            FreePlugin(data, x, y, width, height);
        }

        internal override void FreeStub(int x, int y, int width, int height)
        {
            FreePlugin(null, x, y, width, height);
        }

        internal void FreePlugin(int[] data, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            // versionHeader holds the width and is used as the row stride in
            // CreateCompatibleSurface, while pathID holds the height.
            versionHeader   = width;
            pathID          = height;
            bitmap          = data;
            // A caller's array is kept by reference, not copied, so later writes through either
            // one are seen by both; only a null array gets a fresh zeroed buffer of width * height
            // ints.
            if (data == null)
            {
                bitmap = new int[width * height];
            }
            channelCount = 4;
            type         = PdfRenderingSurfaceType.BgraInt;
            // Bounds covers the corners (x, y) to (x + width, y + height), so a 100 by 50 surface
            // at (10, 20) has bounds (10, 20, 110, 70).
            Bounds       = new BoundingBox(x, y, x + versionHeader, y + pathID);
        }

        internal override void CheckDevice()
        {
            byte a, b, c, d;
            // With AddFunction set, each pixel is blended over white and its alpha becomes 255;
            // otherwise its bytes are only reordered.
            if (AddFunction)
            {
                int e;
                for (int g = 0; g < bitmap.Length; g++)
                {
                    a = (byte) ((bitmap[g] >> 16) & 255);
                    b = (byte) ((bitmap[g] >> 8) & 255);
                    c = (byte) (bitmap[g] & 255);
                    d = (byte) (bitmap[g] >> 24);
                    if (d < 255)
                    {
                        // A fully transparent pixel turns pure white.
                        if (d == 0)
                        {
                            int h = 255;
                            c     = (byte) h;
                            b     = (byte) h;
                            a     = (byte) h;
                        }
                        else
                        {
                            // e is the white share. For d = 128 and a = 0, e = 128 * 255 = 32640
                            // and (0 + 32640) >> 8 = 127, which is half way to white.
                            e = (256 - d) * 255;
                            a = (byte) ((d * a + e) >> 8);
                            b = (byte) ((d * b + e) >> 8);
                            c = (byte) ((d * c + e) >> 8);
                        }
                    }
                    // Reverses the byte order, so the low byte moves to the top and the fixed 255
                    // alpha goes in the low byte.
                    bitmap[g] = (c << 24) + (b << 16) + (a << 8) + 255;
                }
                return;
            }
            for (int g = 0; g < bitmap.Length; g++)
            {
                d = (byte) ((bitmap[g] >> 24) & 255);
                a = (byte) ((bitmap[g] >> 16) & 255);
                b = (byte) ((bitmap[g] >> 8) & 255);
                c = (byte) (bitmap[g] & 255);

                // Reverses the byte order of the pixel and keeps its alpha, which moves from the
                // top byte to the low byte.
                bitmap[g] = (c << 24) + (b << 16) + (a << 8) + d;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ConditionCollection result = new ConditionCollection(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // The source row is offset by the new origin relative to Bounds. For Bounds at
                    // (10, 20) with width 100, a copy from x = 15, y = 22 starts at index (2 + i)
                    // * 100 + 5, that is 205 for the first row. The region must lie inside this
                    // surface.
                    Array.Copy(bitmap, ((y - Bounds.Y1) + i) * this.versionHeader + (x - Bounds.X1), result.bitmap, i * width, width);
                }
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            int value = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = value;
            }
        }

        internal override void NavigateAssembly(Stream stream)
        {
            // Pixels are written in chunks of at most 8192, and the 32768-byte buffer is reused.
            // For 10000 pixels that gives chunks of 8192 and 1808, and an empty bitmap writes
            // nothing.
            int chunkSize = Math.Min(8192, bitmap.Length);
            int count = bitmap.Length;
            int index = 0;
            int localCount = 0;

            byte[] data = new byte[8192 * 4];

            while (count > 0)
            {
                localCount = 0;
                for (int i = 0; i < chunkSize; i++)
                {
                    // Each pixel gives four bytes: bits 8-15, then 16-23, then 24-31, then 0-7.
                    data[localCount * 4] = (byte)((bitmap[index] >> 8) & 0xff);
                    data[localCount * 4 + 1] = (byte)((bitmap[index] >> 16) & 0xff);
                    data[localCount * 4 + 2] = (byte)((bitmap[index] >> 24) & 0xff);
                    data[localCount * 4 + 3] = (byte)(bitmap[index] & 0xff);
                    index++;
                    localCount++;
                }

                stream.Write(data, 0, localCount * 4);
                count -= chunkSize;
                chunkSize = Math.Min(8192, count);
            }
        }

        internal override bool SaveFile(int width, int height)
        {
            // Tells whether width * height pixels fit in the current buffer.
            return width * height <= bitmap.Length;
        }

        internal override void DisableActivator(object data)
        {
            // The cast throws if data is not an int[]. Width, height and bounds stay as they were.
            bitmap = (int[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int buffSize = Bounds.Width * 4;
            // Row y starts at byte y * Width * 4, so the rows are taken as packed with no padding.
            Buffer.BlockCopy(Bitmap, y * buffSize, buffer, offset, buffSize);

            byte temp;
            // Rotates each 4-byte group left by one, so the bytes [b0 b1 b2 b3] become [b1 b2 b3
            // b0].
            for (int i = offset; i < buffSize + offset; i += 4)
            {
                temp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = temp;
            }
        }
    }
}
