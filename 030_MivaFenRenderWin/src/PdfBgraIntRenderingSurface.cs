/*
 * Stores each pixel as one int in PdfIntRenderingSurface's array, with its bytes arranged as
 * ConvertToNativeFormat leaves them. All constructors funnel into SetBgraData, which sets the
 * array, the four-channel count, the BgraInt type and Bounds. ConvertToNativeFormat reverses the
 * byte order of every pixel. When ChangePlugin is true, it first flattens alpha by blending toward
 * 255. OrderEditor and ReadProcessedImageLine then unpack the ints into bytes for a stream or a
 * caller's buffer.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Represents bgra int based rendering surface.
    /// </summary>
	internal class PdfBgraIntRenderingSurface : PdfIntRenderingSurface
	{
        /// <summary>
        /// Initializes a new instance of the bgra int rendering surface class.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        internal PdfBgraIntRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the bgra int rendering surface class.
        /// </summary>
        internal PdfBgraIntRenderingSurface()
        {
            // Gives an empty surface: a zero-length array and bounds (0,0,0,0).
            AllocatePartition(0, 0, 0, 0);
        }

        internal PdfBgraIntRenderingSurface(int x, int y, int width, int height)
        {
            AllocatePartition(x, y, width, height);
        }

        internal PdfBgraIntRenderingSurface(int[] bitmap, int x, int y, int width, int height)
        {
            // Uses the given array itself as the pixel store; null gets a zeroed array of
            // width*height ints.
            SetBgraData(bitmap, x, y, width, height);
        }


        internal override void AllocatePartition(int x, int y, int width, int height)
        {
            // Passing null makes SetBgraData allocate a fresh zeroed array.
            SetBgraData(null, x, y, width, height);
        }

        internal void SetBgraData(int[] bitmap, int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            // The caller's array is kept by reference, so later changes show up in it.
            this.bitmap = bitmap;

            if (bitmap == null)
            {
                this.bitmap = new int[width * height];
            }

            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.BgraInt;
            // Bounds run from (x,y) to (x+width, y+height).
            this.Bounds = new MivaFen.Rendering.Core.BoundingBox(x, y, x + width, y + height);
        }

        internal override void ConvertToNativeFormat()
        {
            byte a = 0;
            byte r = 0;
            byte g = 0;
            byte b = 0;
            int blend = 0;

            if (ChangePlugin == true)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    // Splits the int into its top byte, held in b and used as the weight, and its
                    // three lower bytes.
                    a = (Byte)((bitmap[i] >> 16) & 255);
                    r = (Byte)((bitmap[i] >> 8) & 255);
                    g = (Byte)((bitmap[i]) & 255);
                    b = (byte)(bitmap[i] >> 24);

                    if (b < 255)
                    {
                        if (b == 0)
                        {
                            // A weight of 0 turns the three lower bytes to 255.
                            a = r = g = 255;
                        }
                        else
                        {
                            // Otherwise each byte is blended toward 255 by weight/256; a weight of
                            // 255 skips this block and leaves them unchanged.
                            blend = (256 - b) * 255;
                            a = (byte)((b * a + blend) >> 8);
                            r = (byte)((b * r + blend) >> 8);
                            g = (byte)((b * g + blend) >> 8);
                        }
                    }

                    // Writes the bytes back in reverse order, with 255 in the low byte where the
                    // weight was. For example, 0x80FF0000 has weight 128, so its bytes become 255,
                    // 127, 127 and the pixel becomes 0x7F7FFFFF. Shifting a byte of 128 or more
                    // left by 24 sets the sign bit in ordinary int arithmetic, which still gives
                    // the intended bit pattern.
                    bitmap[i] = (g << 24) + (r << 16) + (a << 8) + 255;
                }
            }
            else
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    b = (byte)(bitmap[i] >> 24 & 255);
                    a = (byte)(bitmap[i] >> 16 & 255);
                    r = (byte)(bitmap[i] >> 8 & 255);
                    g = (byte)(bitmap[i] & 255);
          
                    // Without ChangePlugin the four bytes are only reversed, so 0x11223344 becomes
                    // 0x44332211.
                    bitmap[i] = (g << 24) + (r << 16) + (a << 8) + b;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfBgraIntRenderingSurface result = new PdfBgraIntRenderingSurface(x, y, width, height);

            if (copyData == true)
            {
                for (int i = 0; i < height; i++)
                {
                    // Stores one int per pixel; the requested rectangle has to lie inside this
                    // surface's bounds for the offsets to stay within the array.
                    Array.Copy(this.bitmap, (y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1), result.bitmap, i * width, width);
                }
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs a, r, g and b from the high byte down and fills every pixel with the result.
            int argb = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = argb;
            }
        }

        internal override void OrderEditor(System.IO.Stream argument)
        {
            // Writes in blocks of at most 8192 pixels through a 32 KB buffer, as the ARGB int
            // surface does.
            int blockSize = Math.Min(8192, this.bitmap.Length);
            int count = this.bitmap.Length;
            int x = 0;
            int arrayPos = 0;
            byte[] buffer = new byte[8192 * 4];
            while (count > 0)
            {
                arrayPos = 0;
                for (int i = 0; i < blockSize; i++)
                {
                    // Each pixel goes out as bits 8–15, 16–23, 24–31, then 0–7. After
                    // ConvertToNativeFormat's reversal, this lists the original bytes 16–23, 8–15
                    // and 0–7, then the original top byte, or 255 when ChangePlugin flattened it.
                    buffer[arrayPos * 4] = (byte)((this.bitmap[x] >> 8) & 255);
                    buffer[arrayPos * 4 + 1] = (byte)((this.bitmap[x] >> 16) & 255);
                    buffer[arrayPos * 4 + 2] = (byte)((this.bitmap[x] >> 24) & 255);
                    buffer[arrayPos * 4 + 3] = (byte)(this.bitmap[x] & 255);
                    x++;
                    arrayPos++;
                }

                argument.Write(buffer, 0, arrayPos * 4);
                count = count - blockSize;
                blockSize = Math.Min(8192, count);
            }
        }

        internal override bool IncreaseSelection(int x, int y)
        {
            // True when an x-by-y area fits at one int per pixel.
            return x * y <= this.bitmap.Length;
        }

        internal override void ConnectMemory(object handle)
        {
            // Swaps in a new array without changing Bounds; anything other than an int[] fails the
            // cast.
            this.bitmap = (int[])handle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int lineLength = this.Bounds.Width * 4;

            // Copies the raw bytes of row y; Buffer.BlockCopy counts in bytes, so the row starts
            // at byte y*width*4.
            Buffer.BlockCopy(this.Bitmap, y * lineLength, buffer, offset, lineLength);

            byte b;

            for (int i = offset; i < lineLength + offset; i += 4)
            {
                // Rotates each pixel's bytes left by one, moving byte 0 to the end.
                b = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = b;
            }
        }
    }
}
