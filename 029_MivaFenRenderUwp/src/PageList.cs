/*
 * Int-array rendering surface with one packed 32-bit pixel per element, laid out row by row using
 * the width from Bounds. It can wrap an existing int array or allocate its own, clear to a color,
 * cut out sub-rectangles and convert pixels. TestProcess repacks the channel bytes into a new
 * order, flattening translucent pixels onto white when FreeReference is set. SortConfig and
 * ReadProcessedImageLine export pixels as bytes.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class PageList : PdfIntRenderingSurface
    {
        internal PageList(int width, int height) : this(0, 0, width, height) { }

        internal PageList()
        {
            BatchBuildBitmap(0, 0, 0, 0);
        }

        internal PageList(int x, int y, int width, int height)
        {
            BatchBuildBitmap(x, y, width, height);
        }

        internal PageList(int[] data, int x, int y, int width, int height)
        {
            AddEmulator(data, x, y, width, height);
        }

        internal override void BatchBuildBitmap(int x, int y, int width, int height)
        {
            AddEmulator(null, x, y, width, height);
        }

        internal void AddEmulator(int[] data, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;

            // A supplied array is stored by reference, so the caller and the surface share it;
            // only a null array makes a new width × height buffer.
            bitmap = data;

            if (data == null)
            {
                bitmap = new int[width * height];
            }

            channelCount = 4;

            type = PdfRenderingSurfaceType.BgraInt;

            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void TestProcess()
        {
            byte blue, green, red, alpha;
            if (FreeReference)
            {
                int v;
                // Reads alpha from bits 24–31 and the other channels from bits 16–23, 8–15 and
                // 0–7. It then writes them back with the bits 0–7 channel on top and alpha 255 in
                // the lowest byte.
                for (int i = 0; i < bitmap.Length; i++)
                {
                    blue = (byte)((bitmap[i] >> 16) & 0xFF);
                    green = (byte)((bitmap[i] >> 8) & 0xFF);
                    red = (byte)(bitmap[i] & 0xFF);
                    alpha = (byte)(bitmap[i] >> 24);

                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            red = green = blue = 255;
                        }
                        else
                        {
                            // Blends toward white by alpha; for example, alpha 64 and a channel of
                            // 100 give (6400 + 48960) >> 8 = 216.
                            v = (256 - alpha) * 255;
                            blue = (byte)((alpha * blue + v) >> 8);
                            green = (byte)((alpha * green + v) >> 8);
                            red = (byte)((alpha * red + v) >> 8);
                        }
                    }

                    bitmap[i] = (red << 24) + (green << 16) + (blue << 8) + 255;
                }
            }
            else
            {
                // Without blending, the same reordering is applied but the original alpha is kept
                // in the lowest byte.
                for (int i = 0; i < bitmap.Length; i++)
                {
                    alpha = (byte)((bitmap[i] >> 24) & 0xFF);
                    blue = (byte)((bitmap[i] >> 16) & 0xFF);
                    green = (byte)((bitmap[i] >> 8) & 0xFF);
                    red = (byte)(bitmap[i] & 0xFF);

                    bitmap[i] = (red << 24) + (green << 16) + (blue << 8) + alpha;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var result = new PageList(x, y, width, height);

            if (copyData)
            {
                // Copies whole rows of width ints from the matching source position. For example,
                // bounds starting at (10, 20) with Width 100 and a request at (15, 25) start at
                // element 5 × 100 + 5 = 505.
                for (var line = 0; line < height; line++)
                    Array.Copy(bitmap, ((y - Bounds.Y1 + line) * Width) + (x - Bounds.X1), result.bitmap, line * width, width);
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs alpha into bits 24–31, then r, g and b in the lower bytes, so opaque white
            // sets every bit.
            int color = (a << 24) + (r << 16) + (g << 8) + b;

            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = color;
            }
        }

        internal override void SortConfig(Stream stream)
        {
            int index = 0;
            // Converts in blocks of at most 8192 pixels so the 32768-byte chunk always has room.
            // For example, 20000 pixels go out as 8192, 8192 and 3616, and an empty bitmap writes
            // nothing.
            var chunkLength = Math.Min(8192, bitmap.Length);
            var count = bitmap.Length;

            var position = 0;
            var chunk = new byte[32768];

            while (count > 0)
            {
                position = 0;
                for (var i = 0; i < chunkLength; i++)
                {
                    // Each pixel is written as its bytes from bits 8–15, 16–23 and 24–31, followed
                    // by bits 0–7.
                    chunk[position * 4] = (byte)((bitmap[index] >> 8) & 0xFF);
                    chunk[position * 4 + 1] = (byte)((bitmap[index] >> 16) & 0xFF);
                    chunk[position * 4 + 2] = (byte)((bitmap[index] >> 24) & 0xFF);
                    chunk[position * 4 + 3] = (byte)(bitmap[index] & 0xFF);
                    index++; position++;
                }

                stream.Write(chunk, 0, position * 4);

                count -= chunkLength;
                chunkLength = Math.Min(8192, count);
            }
        }

        internal override bool SplitCondition(int width, int height)
        {
            // Returns true when the current buffer already holds width × height pixels.
            return (width * height) <= bitmap.Length;
        }

        internal override void RebuildSymbol(object data)
        {
            bitmap = (int[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            var lineLength = Bounds.Width * 4;
            // Offsets here count bytes in the int array, so row y begins at y × Width × 4 bytes.
            // Each copied 4-byte group is then rotated left by one byte in the caller's buffer.
            System.Buffer.BlockCopy(Bitmap, y * lineLength, buffer, offset, lineLength);

            byte temp;
            for (var i = offset; i < lineLength + offset; i += 4)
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
