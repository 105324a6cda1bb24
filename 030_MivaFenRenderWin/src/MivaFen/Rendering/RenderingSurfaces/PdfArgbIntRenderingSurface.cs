/*
 * Keeps each pixel as one int, with alpha in bits 24–31 and the other three channels below it, on
 * top of PdfIntRenderingSurface's int[] store. Construction goes through AllocatePartition or
 * SetArgbData, which set the array, the four-channel count, the ArgbInt type and Bounds together.
 * Every other method can therefore assume one int per pixel and a row length equal to the Bounds
 * width. The conversion, alpha, clearing and soft-mask methods rewrite the array in place.
 * OrderEditor and ReadProcessedImageLine turn the ints into bytes for a stream or for a caller's
 * line buffer.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents argb int based rendering surface.
    /// </summary>
	public class PdfArgbIntRenderingSurface : PdfIntRenderingSurface
	{
        /// <summary>
        /// Initializes a new instance of the argb int rendering surface class.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public PdfArgbIntRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the argb int rendering surface class.
        /// </summary>
        public PdfArgbIntRenderingSurface()
        {
            // Gives an empty surface: a zero-length array and bounds of (0,0,0,0).
            AllocatePartition(0, 0, 0, 0);
        }

        internal PdfArgbIntRenderingSurface(int x, int y, int width, int height)
        {
            // AllocatePartition sets the origin and size, so the bounds run from (x,y) to
            // (x+width, y+height).
            AllocatePartition(x, y, width, height);
        }

        /// <summary>
        /// Initializes a new instance of the argb int rendering surface class.
        /// </summary>
        /// <param name="bitmap">The bitmap.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfArgbIntRenderingSurface(int[] bitmap, int x, int y, int width, int height)
        {
            // The given array becomes the pixel store; a null array is replaced by a zeroed one of
            // width*height ints.
            SetArgbData(bitmap, x, y, width, height);
        }

        #region [=== PdfRenderingSurface internals ===]

        internal override void AllocatePartition(int x, int y, int width, int height)
        {
            // A fresh array is all zero, so every pixel starts as 0, fully transparent in this
            // layout.
            this.SetArgbData(new int[width * height], x, y, width, height);
        }

        internal void SetArgbData(int[] bitmap, int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            // The array reference itself is kept, not copied, so later drawing writes straight
            // into the caller's array.
            this.bitmap = bitmap;
            if (bitmap == null)
            {
                this.bitmap = new int[width * height];
            }
            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.ArgbInt;
            // Bounds use corner coordinates: x=10, y=5, width=3, height=2 gives (10,5) to (13,7).
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        #endregion

        #region [=== RenderingSurface overrides ===]

        public override void SetColorForOpaquePixelsInNativeFormat(int argb)
        {
            for (int i = 0; i < this.Width * this.Height; i++)
            {
                // Masking with a long constant keeps the test correct when bit 31 of the int is
                // set, as with any alpha of 128 or more. Only fully transparent pixels are
                // skipped; the others keep their alpha byte and take the low 24 bits of argb as
                // their colour.
                if ((bitmap[i] & 0xff000000L) != 0)
                {
                    bitmap[i] = (int)((bitmap[i] & 0xff000000L) + (argb & 0xffffff));
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            byte a = 0;

            for (int i = 0; i < bitmap.Length; i++)
            {
                a = (byte)(bitmap[i] >> 24);
                // Scales alpha by alpha/256 with a bias of 255. At full strength 255 stays 255,
                // 255 with alpha 128 gives (255+32640)>>8 = 128, and 0 stays 0.
                a = (byte)((255 + a * alpha) >> 8);
                bitmap[i] = (a << 24) + (bitmap[i] & 0xffffff);
            }
        }

        public override void ConvertFromBgra()
        {
            ConvertToNativeFormat();
        }

        internal override void ConvertToNativeFormat()
        {
            // Runs only when ChangePlugin is true; otherwise the pixels are left as they are.
            if (this.ChangePlugin == true)
            {
                byte a = 0;
                byte r = 0;
                byte g = 0;
                byte b = 0;
                int blend = 0;

                for (int i = 0; i < bitmap.Length; i++)
                {
                    // In this loop the top byte is the blend weight, even though it is held in a
                    // variable named b.
                    b = (byte)((bitmap[i] >> 24));
                    if (b < 255)
                    {
                        if (b == 0)
                        {
                            // A top byte of 0 becomes 255 while the lower 24 bits are kept
                            // unchanged.
                            bitmap[i] = (int)(0xff000000 + (bitmap[i] & 0xffffff));
                        }
                        else
                        {
                            a = (byte)(bitmap[i] >> 16);
                            r = (byte)(bitmap[i] >> 8);
                            g = (byte)(bitmap[i]);
                            // Blends each lower channel toward 255 by weight/256: weight 128 turns
                            // 0 into (0+32640)>>8 = 127 and keeps 255 at 255. The top byte is then
                            // set to 255, and pixels already at 255 are skipped, so every pixel
                            // leaves this loop opaque.
                            blend = (256 - b) * 255;
                            a = (byte)((b * a + blend) >> 8);
                            r = (byte)((b * r + blend) >> 8);
                            g = (byte)((b * g + blend) >> 8);
                            bitmap[i] = (int)(0xff000000 + (a << 16) + (r << 8) + (g));
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfArgbIntRenderingSurface result = new PdfArgbIntRenderingSurface(x, y, width, height);

            if (copyData == true)
            {
                // Copying happens only when this array holds at least as many ints as the new one;
                // otherwise the new surface stays zeroed.
                if (this.bitmap.Length >= result.Bitmap.Length)
                {
                    for (int i = 0; i < height; i++)
                    {
                        // Each row starts at the requested corner, measured from this surface's
                        // origin. With bounds starting at (10,20) and width 100, a request at
                        // x=15, y=25 reads row 0 from index 5*100+5 = 505. The rectangle has to
                        // lie inside this surface's bounds for these offsets to stay inside the
                        // array.
                        Array.Copy(this.bitmap, (y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1), result.bitmap, i * width, width);
                    }
                }
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs alpha, red, green and blue from the high byte down, then writes that one int
            // to every pixel.
            int argb = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = argb;
            }
        }

        internal override void OrderEditor(System.IO.Stream argument)
        {
            // Pixels go out in blocks of at most 8192, each expanded to four bytes in a 32 KB
            // buffer. For example, 20000 pixels are written as 8192, 8192 and 3616, and an empty
            // array writes nothing.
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
                    // Each pixel is written as bits 16–23, 8–15 and 0–7, with the alpha byte last.
                    buffer[arrayPos * 4] = (byte)((this.bitmap[x] >> 16) & 255);
                    buffer[arrayPos * 4 + 1] = (byte)((this.bitmap[x] >> 8) & 255);
                    buffer[arrayPos * 4 + 2] = (byte)(this.bitmap[x] & 255);
                    buffer[arrayPos * 4 + 3] = (byte)((this.bitmap[x] >> 24) & 255);
                    x++;
                    arrayPos++;
                }

                argument.Write(buffer, 0, arrayPos * 4);
                count = count - blockSize;
                // The next block is whatever is left, capped at 8192; reaching 0 ends the loop.
                blockSize = Math.Min(8192, count);
            }
        }

        internal override bool IncreaseSelection(int x, int y)
        {
            // Tells whether an x-by-y area fits in the current array at one int per pixel.
            return x * y <= this.bitmap.Length;
        }

        internal override void ConnectMemory(object handle)
        {
            // Swaps in a new pixel array without touching Bounds; anything other than an int[]
            // fails the cast with an InvalidCastException.
            this.bitmap = (int[])handle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            PdfGray8RenderingSurface result = new PdfGray8RenderingSurface(this.X, this.Y, this.Width, this.Height);

            if (luminosity == true)
            {
                for (int i = 0; i < result.Bitmap.Length; i++)
                {
                    // Luminosity uses the plain mean of the three lower channels with integer
                    // division, so 255,0,0 gives 85; otherwise the mask takes the alpha byte.
                    // Pixel i of this surface fills entry i of the mask.
                    result.Bitmap[i] = (byte)(((this.bitmap[i] >> 16 & 0xff) + (this.bitmap[i] >> 8 & 0xff) + (this.bitmap[i] & 0xff)) / 3);
                }
            }
            else
            {
                for (int i = 0; i < result.Bitmap.Length; i++)
                {
                    result.Bitmap[i] = (byte)(this.bitmap[i] >> 24 & 0xff);
                }
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int lineLength = this.Bounds.Width * 4;

            // Buffer.BlockCopy counts in bytes, so row y starts at byte y*width*4 and the ints are
            // copied in memory order. On a little-endian machine each int therefore arrives as its
            // low byte first and alpha last.
            Buffer.BlockCopy(this.Bitmap, y * lineLength, buffer, offset, lineLength);

            byte c;

            // Swapping bytes 0 and 2 of each pixel then puts red, green, blue and alpha in that
            // order on such a machine.
            for (int i = offset; i < lineLength + offset; i += 4)
            {
                c = buffer[i + 2];
                buffer[i + 2] = buffer[i];
                buffer[i] = c;
            }
        }

        #endregion
    }
}
