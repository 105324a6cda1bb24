/*
 * Implements a rendering surface over an int array with one packed 0xAARRGGBB value per pixel,
 * alpha in the top byte. A surface can allocate its own array or use one passed in by the caller,
 * and Bounds place it in page coordinates. OpenTreeNode, reached through ConvertFromBgra and the
 * base AttachDatabase, can flatten translucent pixels onto white. SortContext,
 * ReadProcessedImageLine and ConvertToSoftMask turn the packed ints into R,G,B,A bytes or a
 * one-byte-per-pixel mask.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfArgbIntRenderingSurface : PdfIntRenderingSurface
    {
        public PdfArgbIntRenderingSurface(int width, int height) : this(0, 0, width, height)
        {
        }

        public PdfArgbIntRenderingSurface() : base()
        {
            OpenReference(0, 0, 0, 0);
        }

        internal PdfArgbIntRenderingSurface(int x, int y, int width, int height)
        {
            OpenReference(x, y, width, height);
        }

        /// <summary>
        /// The given array becomes the pixel store itself rather than a copy, so rendering writes
        /// into the caller's array. Passing null makes the surface allocate width * height ints.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfArgbIntRenderingSurface(int[] bitmap, int x, int y, int width, int height)
        {
            TestOptions(bitmap, x, y, width, height);
        }

        internal override void OpenReference(int x, int y, int width, int height)
        {
            TestOptions(new int[width * height] , x, y, width, height);
        }

        internal void TestOptions(int[] bitmap, int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            this.bitmap = bitmap;
            // Bounds always come from the arguments, so a caller-supplied array must hold at least
            // width * height ints.
            if (bitmap == null)
            {
                this.bitmap = new int[width * height];
            }

            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.ArgbInt;

            this.Bounds = new Core.BoundingBox(x, y, x + width, y + height);
        }

        public override void SetColorForOpaquePixelsInNativeFormat(int argb)
        {
            for (int i = 0; i < this.Width * this.Height; i++)
            {
                // Only pixels with non-zero alpha are recoloured. Each keeps its alpha byte and
                // takes its RGB from the low 24 bits of argb, whose own alpha byte is ignored.
                if ((this.bitmap[i] & 0xFF000000) != 0)
                {
                    this.bitmap[i] = (int)(this.bitmap[i] & 0xFF000000) + (argb & 0xFFFFFF);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            byte shapeAlpha = 0;

            for (int i = 0; i < this.bitmap.Length; i++)
            {
                shapeAlpha = (byte)(this.bitmap[i] >> 24);
                // Scales alpha by alpha/256 with a +255 bias. For example, 255 with alpha 128
                // gives (255 + 32640) >> 8 = 128, 255 with 255 stays 255, and 0 stays 0.
                shapeAlpha = (byte)((255 + shapeAlpha * alpha) >> 8);
                this.bitmap[i] = (shapeAlpha << 24) + (this.bitmap[i] & 0xFFFFFF);
            }
        }

        public override void ConvertFromBgra()
        {
            // Does no channel swapping; it only runs the white flattening in OpenTreeNode.
            OpenTreeNode();
        }

        /// <summary>
        /// Flattens onto white like the byte surface, but on packed ints. Fully transparent pixels
        /// become opaque white.
        /// </summary>
        internal override void OpenTreeNode()
        {
            if (this.SplitTeltanex)
            {
                byte a;
                byte r;
                byte g;
                byte b;
                int backComponent;

                for (int i = 0; i < this.bitmap.Length; i++)
                {
                    a = (byte)(this.bitmap[i] >> 24);
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            this.bitmap[i] = unchecked((int)0xFFFFFFFF);
                        }
                        else
                        {
                            r = (byte)(this.bitmap[i] >> 16);
                            g = (byte)(this.bitmap[i] >> 8);
                            b = (byte)this.bitmap[i];

                            // Example: a = 64, r = 255, b = 0 gives backComponent 192 * 255 =
                            // 48960, so r = (16320 + 48960) >> 8 = 255 and b = 48960 >> 8 = 191.
                            backComponent = (256 - a) * 255;
                            r = (byte)((a * r + backComponent) >> 8);
                            g = (byte)((a * g + backComponent) >> 8);
                            b = (byte)((a * b + backComponent) >> 8);

                            this.bitmap[i] = unchecked(((int)0xFF000000) | (r << 16) | (g << 8) | b);
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfArgbIntRenderingSurface compatibleSurface = new PdfArgbIntRenderingSurface(x, y, width, height);

            if (copyData)
            {
                // The copy runs only when this array is at least as long as the new one; otherwise
                // the new surface is returned with every pixel zero. Offsets here are in ints, one
                // per pixel.
                if (this.bitmap.Length >= compatibleSurface.Bitmap.Length)
                {
                    for (int i = 0; i < height; i++)
                    {
                        Array.Copy(this.bitmap,
                                    (y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1),
                                    compatibleSurface.bitmap,
                                    i * width,
                                    width);
                    }
                }
            }

            return compatibleSurface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs the four bytes as 0xAARRGGBB. Opaque white (255, 255, 255, 255) becomes
            // 0xFFFFFFFF, which is -1 as an int.
            int color = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < this.bitmap.Length; i++)
            {
                this.bitmap[i] = color;
            }
        }

        internal override void SortContext(Stream stream)
        {
            // Despite the names, these count pixels, not bytes: each chunk of up to 8192 ints
            // becomes up to 32768 bytes. For example, 20000 pixels are written as chunks of 8192,
            // 8192 and 3616, and an empty array writes nothing.
            int copyByteCount = Math.Min(8192, this.bitmap.Length);
            int remainingByteCount = this.bitmap.Length;
            int offset = 0;

            int j = 0;

            byte[] newBitmap = new byte[copyByteCount * 4];
            while (remainingByteCount > 0)
            {
                j = 0;
                for (int i = 0; i < copyByteCount; i++)
                {
                    // Each pixel is written as R, G, B, A.
                    newBitmap[4 * j] = (byte)((this.bitmap[offset] >> 16) & 0xFF);
                    newBitmap[4 * j + 1] = (byte)((this.bitmap[offset] >> 8) & 0xFF);
                    newBitmap[4 * j + 2] = (byte)((this.bitmap[offset]) & 0xFF);
                    newBitmap[4 * j + 3] = (byte)((this.bitmap[offset] >> 24) & 0xFF);

                    offset++;
                    j++;
                }
                stream.Write(newBitmap, 0, j * 4);

                remainingByteCount -= copyByteCount;
                copyByteCount = Math.Min(8192, remainingByteCount);
            }
        }

        internal override bool SearchView(int width, int height)
        {
            return width * height <= this.bitmap.Length;
        }

        internal override void AttachAspect(Object context)
        {
            this.bitmap = (int[])context;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            // The mask takes this surface's position and size, with one byte per pixel.
            PdfGray8RenderingSurface resultSoftMask = new PdfGray8RenderingSurface(this.X, this.Y, this.Width, this.Height);
   
            if (luminosity == true)
            {
                for (int i = 0; i < resultSoftMask.Bitmap.Length; i++)
                {
                    // This is a plain average of red, green and blue, not a weighted luminance:
                    // pure red (255, 0, 0) gives 85.
                    resultSoftMask.Bitmap[i] = (byte)(((this.bitmap[i] >> 16  & 0xFF) + 
                                                    (this.bitmap[i] >> 8 & 0xFF) +
                                                    (this.bitmap[i] & 0xFF)) / 3);
                }
            }
            else
            {
                for (int i = 0; i < resultSoftMask.Bitmap.Length; i++)
                {
                    // Without luminosity, the mask is the alpha byte alone.
                    resultSoftMask.Bitmap[i] = (byte)(this.bitmap[i] >> 24 & 0xFF);
                }
            }

            return resultSoftMask;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int i2 = this.Bounds.Width * 4;
            // Buffer.BlockCopy counts bytes, so row y starts at y * Width * 4. On a little-endian
            // platform a packed 0xAARRGGBB pixel lies in memory as B, G, R, A, and swapping bytes
            // 0 and 2 below yields R, G, B, A.
            Buffer.BlockCopy(this.Bitmap, y * i2, buffer, offset, i2);

            byte temp;
            for (int i = offset; i < i2 + offset; i +=4)
			{
                temp = buffer[i + 2];
                buffer[i + 2] = buffer[i];
                buffer[i] = temp;
			}
        }
    }
}
