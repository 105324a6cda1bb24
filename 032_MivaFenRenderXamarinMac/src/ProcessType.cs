/*
 * Rendering surface storing one int per pixel; Clear packs alpha into the top byte with red, green
 * and blue below it. SavePane sets up each instance, either adopting supplied pixel data or
 * allocating a zeroed array, and the other methods index that array with Width ints per row.
 * PrintXmlFile repacks the pixels in place and can first blend them over white. OrderProcess and
 * ReadProcessedImageLine produce reordered byte output and leave the stored ints unchanged.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    class ProcessType : PdfIntRenderingSurface
    {

        internal ProcessType(int width, int height)
            : this(0, 0, width, height)
        { }

        internal ProcessType()
        {
            ClearBookmark(0, 0, 0, 0);
        }

        internal ProcessType(int x, int y, int width, int height)
        {
            ClearBookmark(x, y, width, height);
        }

        internal ProcessType(int[] data, int x, int y, int width, int height)
        {
            SavePane(data, x, y, width, height);
        }

        internal override void ClearBookmark(int x, int y, int width, int height)
        {
            SavePane(null, x, y, width, height);
        }

        internal void SavePane(int[] data, int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            // Supplied data is used as is, not copied, so its length should be width*height.
            this.bitmap = data != null ? data : new int[width * height];
            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.BgraInt;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void PrintXmlFile()
        {
            byte  b, g, r, alpha;

            // When AddStub is set, each pixel is blended over white and made opaque; otherwise
            // only the byte order changes.
            if (AddStub)
            {
                int mod;
                for (int i = 0; i < bitmap.Length; i++)
                {
                    b = (byte)((bitmap[i] >> 16) & 0xff);
                    g = (byte)((bitmap[i] >> 8) & 0xff);
                    r = (byte)(bitmap[i] & 0xff);
                    alpha = (byte)(bitmap[i] >> 24);

                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            b = g = r = 0xff;
                        }
                        else
                        {
                            // Blends toward white: alpha 128 with a channel value of 0 gives (0 +
                            // 128*255)>>8 = 127; alpha 0 is handled separately as pure white.
                            mod = (256 - alpha) * 255;
                            b = (byte)((alpha * b + mod) >> 8);
                            g = (byte)((alpha * g + mod) >> 8);
                            r = (byte)((alpha * r + mod) >> 8);
                        }
                    }

                    // here we set alpha value to 0xff (if our bitmap has alpha channel)
                    bitmap[i] = (r << 24) + (g << 16) + (b << 8) + 0xff;
                }
            }
            else
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    alpha = (byte)((bitmap[i] >> 24) & 0xff);
                    b = (byte)((bitmap[i] >> 16) & 0xff);
                    g = (byte)((bitmap[i] >> 8) & 0xff);
                    r = (byte)(bitmap[i] & 0xff);

                    // Bits 0–7 move to the top byte, bits 24–31 to the low byte, and the two
                    // middle bytes swap; the AddStub branch builds the same layout with the low
                    // byte forced to 0xff.
                    bitmap[i] = (r << 24) + (g << 16) + (b << 8) + alpha;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ProcessType result = new ProcessType(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Offsets count ints, not bytes: one int per pixel and Width ints per source
                    // row.
                    Array.Copy(bitmap, (y - Bounds.Y1 + i) * Width + (x - Bounds.X1), result.bitmap, i * width, width);
                }
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // An alpha of 128 or more makes the packed int negative, which does not change the
            // stored bit pattern.
            int color = ((a << 24) + (r << 16) + (g << 8) + b);
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = color;
            }
        }

        internal override void OrderProcess(Stream stream)
        {
            // Converts in chunks of up to 8192 pixels through one 32768-byte buffer; byteLeft
            // counts pixels, so 10000 pixels are written as 8192 and then 1808.
            int nextProcessLength = Math.Min(8192, bitmap.Length);
            int byteLeft = bitmap.Length;
            int bufferIndex = 0;
            int bytePos = 0;
            byte[] buffer = new byte[8192 * 4];

            while (byteLeft > 0)
            {
                bytePos = 0;

                for (int i = 0; i < nextProcessLength; i++)
                {

                    // Each output pixel takes bits 8–15, then 16–23, then 24–31, then 0–7 of the
                    // stored int.
                    buffer[4 * bytePos] = (byte)((bitmap[bufferIndex] >> 8) & 0xff);
                    buffer[4 * bytePos + 1] = (byte)((bitmap[bufferIndex] >> 16) & 0xff);
                    buffer[4 * bytePos + 2] = (byte)((bitmap[bufferIndex] >> 24) & 0xff);
                    buffer[4 * bytePos + 3] = (byte)((bitmap[bufferIndex] >> 0) & 0xff);

                    bufferIndex++;
                    bytePos++;
                }

                stream.Write(buffer, 0, bytePos * 4);
                byteLeft -= nextProcessLength;
                nextProcessLength = Math.Min(8192, byteLeft);
            }
        }

        internal override bool CheckDomain(int width, int height)
        {
            // Capacity check in ints: true when width*height pixels fit in the current array.
            return (width * height) <= bitmap.Length;
        }

        internal override void ClearMenu(object data)
        {
            // Replaces the pixel array with the given object, which must be an int[] or the cast
            // throws; Bounds is not updated.
            bitmap = (int[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int bytesPerWidth  = Bounds.Width * 4;

            // Copies the raw bytes of row y, Bounds.Width*4 bytes per row; count is not used, so
            // buffer must hold that many bytes from offset.
            Buffer.BlockCopy(this.Bitmap, y * bytesPerWidth, buffer, offset, bytesPerWidth);
            {
                byte v;
                for (int i = offset; i < bytesPerWidth + offset; i += 4)
                {
                    // Rotates each 4-byte group left by one, so bytes b0 b1 b2 b3 become b1 b2 b3
                    // b0.
                    v = buffer[i];
                    buffer[i] = buffer[i + 1];
                    buffer[i + 1] = buffer[i + 2];
                    buffer[i + 2] = buffer[i + 3];
                    buffer[i + 3] = v;
                }
            }
        }

    }
}
