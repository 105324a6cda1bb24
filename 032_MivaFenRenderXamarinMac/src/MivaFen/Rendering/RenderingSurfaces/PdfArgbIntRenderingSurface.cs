using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// Provides access to the underlying rendering surface of Argb int format.
	/// </summary>
    public class PdfArgbIntRenderingSurface : PdfIntRenderingSurface
    {
        #region Constructors 

        /// <summary>
        /// Creates a PdfArgbIntRenderingSurface object specifying the width and height of the surface.
        /// </summary>
        /// <param name="width">The width of the surface.</param>
        /// <param name="height">The height of the surface.</param>
        public PdfArgbIntRenderingSurface(int width, int height)
            : this(0,0, width, height)
        {
        }

        /// <summary>
        /// Creates a PdfArgbIntRenderingSurface object.
        /// </summary>
        public PdfArgbIntRenderingSurface()
        {
            TestStub(0, 0, 0, 0);
        }

        internal PdfArgbIntRenderingSurface(int x, int y, int width, int height)
        { 
            TestStub(x, y, width, height);
        }

        /// <summary>
        /// Creates a PdfArgbIntRenderingSurface object from a bitmap, and specifies the bounds.
        /// </summary>
        /// <param name="bitmap">The bitmap from which the surface is created.</param>
        /// <param name="x">The x coordinate of the left, bottom corner of the surface.</param>
        /// <param name="y">The y coordinate of the left, bottom corner of the surface.</param>
        /// <param name="width">The width of the surface.</param>
        /// <param name="height">The height of the surface.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfArgbIntRenderingSurface(int[] bitmap, int x, int y, int width, int height)
        {
            OpenStream(bitmap, x, y, width, height);
        }

        internal override void TestStub(int x, int y, int width, int height)
        {
            // Allocates width × height pixels. Zero sizes give an empty array.
            OpenStream(new int[width * height], x, y, width, height);
        }

        internal void OpenStream(int[] bitmap, int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            
            this.bitmap = bitmap;
            // A null bitmap gets a fresh buffer of the given size. Otherwise the caller's array is
            // used directly, without a copy.
            if (bitmap == null)
                this.bitmap = new int[width * height];
            
            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.ArgbInt;
            
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        #endregion 

        #region Overides 

        /// <summary>
        /// Sets the a bitmap surface's opaque pixels to the specified ARGB value.
        /// </summary>
        /// <param name="argb">the color converted to an ARGB integer value.</param>
        public override void SetColorForOpaquePixelsInNativeFormat(int argb)
        {
            for (int i = 0; i < Width * Height; i++)
            {
                if ((bitmap[i] & 0xFF000000) != 0)
                {
                    bitmap[i] = (int)((bitmap[i] & 0xFF000000) + (argb & 0x00FFFFFF));
                }
            }
        }

        /// <summary>
        /// Adjusts alpha values.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            byte alphaVal = 0;
            for (int i = 0; i < bitmap.Length; i++)
            {
                alphaVal = (byte)(bitmap[i] >> 24);
                alphaVal = (byte)((255 + (alphaVal * alpha)) >> 8);
                bitmap[i] = (alphaVal << 24) + (bitmap[i] & 0x00FFFFFF);
            }
        }

        /// <summary>
        /// Prepares the surface's pixels for output; when enabled, translucent pixels are blended against white.
        /// </summary>
        public override void ConvertFromBgra()
        {
            PrintActivity();
        }

        internal override void PrintActivity()
        {
            if (this.EnableMemory)
            {
                byte a, r, g, b;
                int ac;

                for (int j = 0; j < bitmap.Length; j++)
                {
                    a = (byte)(bitmap[j] >> 24);

                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            // A fully transparent pixel becomes opaque white.
                            bitmap[j] = unchecked((int)0xFFFFFFFF);
                        }
                        else
                        {
                            r = (byte)(bitmap[j] >> 16);
                            g = (byte)(bitmap[j] >> 8);
                            b = (byte)(bitmap[j]);

                            // Blends against white. For example, a = 64 with r = 0 gives (192 ×
                            // 255) >> 8 = 191.
                            ac = (256 - a) * 255;

                            r = (byte)((a * r + ac) >> 8);
                            g = (byte)((a * g + ac) >> 8);
                            b = (byte)((a * b + ac) >> 8);

                            bitmap[j] = unchecked((int)0xFF000000) + (r << 16) + (g << 8) + b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a compatible surface for blending, masking or similar usages.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfArgbIntRenderingSurface ei = new PdfArgbIntRenderingSurface(x, y, width, height);

            if (copyData)
            {
                // Copies only when this buffer is at least as large as the new one. Otherwise the
                // new surface stays all zero.
                if (bitmap.Length >= ei.Bitmap.Length)
                {
                    for (int k = 0; k < height; k++)
                    {
                        Array.Copy(bitmap, ((y - Bounds.Y1 + k) * Width + (x - Bounds.X1)), ei.bitmap, k * width, width);
                    }
                }
            }

            return ei;
        }

        /// <summary>
        /// Clears the surface with specified color.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            int argb = (a << 24) + (r << 16) + (g << 8) + b;

            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = argb;
            }
        }

        internal override void ToggleForm(System.IO.Stream stream)
        {
            // Writes in chunks of at most 8192 pixels, which fill the 32768-byte buffer. For
            // example, 20000 pixels are written as 8192, 8192 and then 3616.
            int b = Math.Min(8192, bitmap.Length);
            int br = bitmap.Length;
            int index = 0;
            int count = 0;
            byte[] toBytes = new byte[32768];

            while (br > 0)
            {
                count = 0;

                for (int j = 0; j < b; j++)
                {
                    // Each pixel is written as R, G, B, A.
                    toBytes[4 * count] = (byte)((bitmap[index] >> 16) & 0xFF);
                    toBytes[4 * count + 1] = (byte)((bitmap[index] >> 8) & 0xFF);
                    toBytes[4 * count + 2] = (byte)(bitmap[index] & 0xFF);
                    toBytes[4 * count + 3] = (byte)((bitmap[index] >> 24) & 0xFF);
                    index++;
                    count++;
                }

                stream.Write(toBytes, 0, count * 4);
                br -= b;
                b = Math.Min(8192, br);
            }
        }

        internal override bool AllocateResource(int width, int height)
        {
            return width * height <= bitmap.Length;
        }

        internal override void AllocateReference(object buffer)
        {
            this.bitmap = (int[])buffer;
        }

        /// <summary>
        /// Converts a surface to its available mask form.
        /// </summary>
        /// <param name="luminosity">convert to luminostiy form if true.</param>
        /// <returns>Returns surface's mask form.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            PdfGray8RenderingSurface g8 = new PdfGray8RenderingSurface(this.X, this.Y, this.Width, this.Height);

            if (luminosity)
            {
                for (int i = 0; i < g8.Bitmap.Length; i++)
                {
                    // Luminosity here is the plain average of R, G and B, with no channel weights.
                    g8.Bitmap[i] = (byte)(((bitmap[i] >> 16 & 0xFF) + (bitmap[i] >> 8 & 0xFF) + (bitmap[i] & 0xFF)) / 3);
                }
            }
            else
            {
                for (int i = 0; i < g8.Bitmap.Length; i++)
                {
                    g8.Bitmap[i] = (byte)(bitmap[i] >> 24 & 0xFF);
                }
            }

            return g8;
        }

        /// <summary>
        /// Reads processed image line data from an association of a current surface.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int rowLength = Bounds.Width * 4;

            // Buffer.BlockCopy works in bytes, so row offsets use four bytes per pixel. Swapping
            // bytes 0 and 2 turns the in-memory order of an int on a little-endian host (B G R A)
            // into R G B A.
            Buffer.BlockCopy(Bitmap, y * rowLength, buffer, offset, rowLength);

            byte temp;
            for (int i = offset; i < offset + rowLength; i += 4)
            {
                temp = buffer[i + 2];
                buffer[i + 2] = buffer[i];
                buffer[i] = temp;
            }
        }

        #endregion 
    }
}
