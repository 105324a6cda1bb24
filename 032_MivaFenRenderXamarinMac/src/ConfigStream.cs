/*
 * A four-channel surface that stores each pixel as one int in a flat array tagged BgraInt. Every
 * constructor ends in EnablePath, which adopts or allocates the array and sets Bounds. CheckServer
 * repacks every pixel in place, CreateCompatibleSurface copies a sub-rectangle row by row, and
 * UncheckAddin and ReadProcessedImageLine turn pixels into bytes, each with its own byte order.
 */
using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.Mac
{
    class ConfigStream : PdfIntRenderingSurface
    {
        internal ConfigStream(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal ConfigStream()
        {
            UpdateEditor(0, 0, 0, 0);
        }

        internal ConfigStream(int x, int y, int width, int height)
        {
            UpdateEditor(x, y, width, height);
        }

        internal ConfigStream(int[] data, int x, int y, int width, int height)
        {
            EnablePath(data, x, y, width, height);
        }

        /// <summary>
        /// Passing null makes EnablePath allocate a zero-filled width × height array.
        /// </summary>
        internal override void UpdateEditor(int x, int y, int width, int height)
        {
            EnablePath(null, x, y, width, height);
        }

        internal void EnablePath(int[] data, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = data;
            // A supplied array is kept by reference, not copied, and is taken to hold width ×
            // height ints.
            if (data == null)
            {
                bitmap = new int[width * height];
            }
            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            // Bounds are corner-based, e.g. (10, 20, 40, 60) for a 30 × 40 surface at (10, 20).
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void CheckServer()
        {
            byte red, green, blue, alpha;

            // With QuoteFile set, the top byte is a weight: 255 leaves the lower three bytes
            // unchanged, 0 sets them all to 255, and values in between blend them toward 255.
            if (QuoteFile == true)
            {
                int intm_Colorv_a;

                for (int i = 0; i < bitmap.Length; i++)
                {
                    alpha = (byte)((bitmap[i] >> 16) & 0xff);
                    blue = (byte)((bitmap[i] >> 8) & 0xff);
                    green = (byte)(bitmap[i] & 0xff);
                    red = (byte)(bitmap[i] >> 24);

                    if (red < 255)
                    {
                        if (red == 0)
                        {
                            alpha = blue = green = 255;
                        }
                        else
                        {
                            // Example: weight 128 and a byte of 100 give (128 × 100 + 128 × 255)
                            // >> 8 = 177.
                            intm_Colorv_a = (256 - red) * 255;

                            alpha = (byte)((red * alpha + intm_Colorv_a) >> 8);
                            blue = (byte)((red * blue + intm_Colorv_a) >> 8);
                            green = (byte)((red * green + intm_Colorv_a) >> 8);
                        }
                    }

                    // The three lower bytes move up one byte and the low byte becomes 255,
                    // dropping the weight byte.
                    bitmap[i] = (green << 24) + (blue << 16) + (alpha << 8) + 255;
                }
            }
            else
            {
                // Without QuoteFile each int is rotated left by eight bits, so 0xAABBCCDD becomes
                // 0xBBCCDDAA.
                for (int i = 0; i < bitmap.Length; i++)
                {
                    red = (byte)((bitmap[i] >> 24) & 0xff);
                    alpha = (byte)((bitmap[i] >> 16) & 0xff);
                    blue = (byte)((bitmap[i] >> 8) & 0xff);
                    green = (byte)(bitmap[i] & 0xff);
                    bitmap[i] = (green << 24) + (blue << 16) + (alpha << 8) + red;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ConfigStream renderingSurface = new ConfigStream(x, y, width, height);

            if (copyData == true)
            {
                for (int i = 0; i < height; i++)
                {
                    // Example: Bounds from (10, 20), Width 100, x = 15, y = 25 start row 0 at
                    // source index 505; the rectangle must lie inside Bounds or Array.Copy throws.
                    Array.Copy(bitmap, (y - Bounds.Y1 + i) * Width + (x - Bounds.X1), renderingSurface.bitmap, i * width, width);
                }
            }

            return renderingSurface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            int argb = (a << 24) + (r << 16) + (g << 8) + b;

            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = argb;
            }
        }

        internal override void UncheckAddin(System.IO.Stream stream)
        {
            // Writes at most 8192 pixels per chunk through one reused buffer, so 10000 pixels go
            // out as 8192 then 1808; an empty bitmap writes nothing.
            int maxSize = Math.Min(8192, bitmap.Length);
            int length = bitmap.Length;
            int sdataindex = 0;
            int size = 0;
            byte[] data = new byte[8192 * 4];

            while (length > 0)
            {
                size = 0;
                for (int x = 0; x < maxSize; x++)
                {
                    // Each int goes out as bits 8–15, 16–23, 24–31, then 0–7, so 0xAABBCCDD
                    // becomes CC BB AA DD.
                    data[4 * size + 0] = (byte)((bitmap[sdataindex] >> 8) & 0xff);
                    data[4 * size + 1] = (byte)((bitmap[sdataindex] >> 16) & 0xff);
                    data[4 * size + 2] = (byte)((bitmap[sdataindex] >> 24) & 0xff);
                    data[4 * size + 3] = (byte)(bitmap[sdataindex] & 0xff);
                    sdataindex++;
                    size++;
                }

                stream.Write(data, 0, size * 4);
                length -= maxSize;
                maxSize = Math.Min(8192, length);
            }
        }

        internal override bool ExitTeltanex(int offset, int count)
        {
            return ((offset * count) <= bitmap.Length);
        }

        internal override void AddSelection(object data)
        {
            // The cast throws InvalidCastException for anything but int[]; Bounds stay unchanged.
            bitmap = (int[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // lineSize counts bytes, four per int pixel, and row y starts at byte y × lineSize.
            int lineSize = Bounds.Width * 4;

            Buffer.BlockCopy(Bitmap, y * lineSize, buffer, offset, lineSize);

            byte t0;
            // Each four-byte group is rotated left by one byte: b0 b1 b2 b3 becomes b1 b2 b3 b0.
            for (int i = offset; i < offset + lineSize; i += 4)
            {
                t0 = buffer[i + 0];
                buffer[i + 0] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = t0;
            }
        }
    }
}
