using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using System.IO;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents 32 bit rendering surface with 4 channels and opacity information.
    /// </summary>
    public class PdfArgbIntRenderingSurface : PdfIntRenderingSurface
    {
        /// <summary>
        /// Initializes a new instance of the PdfArgbIntRenderingSurface class.
        /// </summary>
        /// <param name="width">The surface width in pixels.</param>
        /// <param name="height">The surface height in pixels.</param>
        public PdfArgbIntRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfArgbIntRenderingSurface class.
        /// </summary>
        public PdfArgbIntRenderingSurface()
        {                        
            // Allocates an empty 0×0 bitmap.
            AllocateBitmap(0, 0, 0, 0);
        }

        internal PdfArgbIntRenderingSurface(int x, int y, int width, int height)
        {  
            AllocateBitmap(x, y, width, height);             
        }

        /// <summary>
        /// Initializes a new instance of the PdfArgbIntRenderingSurface class.
        /// </summary>
        /// <param name="bitmap">Bitmap intended to create rendering surface.</param>
        /// <param name="x">The x axis coordinate of the surface left edge.</param>
        /// <param name="y">The y axis coordinate of the surface bottom edge.</param>
        /// <param name="width">The surface width in pixels.</param>
        /// <param name="height">The surface height in pixels.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public PdfArgbIntRenderingSurface(int[] bitmap, int x, int y, int width, int height)
        {
            OpenPath(bitmap, x, y, width, height);
        }


        internal override void AllocateBitmap(int x, int y, int width, int height)
        {
            // Allocates a fresh zeroed bitmap of width × height, so every pixel starts fully
            // transparent.
            OpenPath(new int[width * height], x, y, width, height);
        }

        internal void OpenPath(int[] bitmap, int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            // A bitmap supplied by the caller is used directly as the pixel store, and only a null
            // one is replaced by a new width × height array.
            this.bitmap = bitmap;
            if (bitmap == null)
            {
                this.bitmap = new int[width * height];
            }
            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.ArgbInt;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }
        

        public override void SetColorForOpaquePixelsInNativeFormat(int argb)
        {
            for (int i = 0; i < Width * Height; i++)
            {
                if ((bitmap[i] & 0xff000000) != 0)
                {
                    bitmap[i] = (int)((bitmap[i] & 0xff000000) + (argb & 0x00FFFFFF));
                }
            }
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            byte old = 0;
            for (int i = 0; i < bitmap.Length; i++)
            {
                old = (byte)(bitmap[i] >> 24);
                old = (byte)((255 + (old * alpha)) >> 8);
                bitmap[i] = (int)((old << 24) + (bitmap[i] & 0x00ffffff));
            }
        }

        public override void ConvertFromBgra()
        {
            UpdateGroup();
        }

        internal override void UpdateGroup()
        {
            if (IsNativeFormat)
            {
                // Runs only when IsNativeFormat is set. Each partly transparent pixel is flattened onto
                // white and made opaque. For example, a = 128 and r = 0 gives (0 + 128·255) >> 8 =
                // 127. A fully transparent pixel becomes opaque white.
                for (int i = 0; i < bitmap.Length; i++)
                {
                    var a = (byte)(bitmap[i] >> 24);
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            bitmap[i] = unchecked((int)0xffffffff);
                        }
                        else
                        {
                            byte r = (byte)(bitmap[i] >> 16);
                            byte g = (byte)(bitmap[i] >> 8);
                            byte b = (byte)bitmap[i];
                            int nonpm = (256 - a) * 255;
                            r = (byte)((a * r + nonpm) >> 8);
                            g = (byte)((a * g + nonpm) >> 8);
                            b = (byte)((a * b + nonpm) >> 8);
                            bitmap[i] = (int)(unchecked((int)0xff000000) + (r << 16) + (g << 8) + b);
                        }
                    }
                }
            }
        }


		[EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(x, y, width, height);

            if (copyData)
            {
                // Copies only when this bitmap is at least as large as the new one. Otherwise the
                // new surface stays transparent.
                if (bitmap.Length >= surface.Bitmap.Length)
                {
                    for (int i = 0; i < height; i++)
                    {
                        // Row offset = (y − Y1 + i) × Width + (x − X1). For example, bounds
                        // starting at (10, 20) with width 100 and a request at (15, 25) start at 5
                        // × 100 + 5 = 505.
                        Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width) + (x - Bounds.X1), surface.bitmap, i * width, width);
                    }
                }
            }
            return surface;
        }


		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Alpha values of 128 and above shift into the sign bit. That is expected, because the
            // pixel is stored as an int.
            int color = (a << 24) + (r << 16) + (g << 8) + (b);
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = color;
            }
        }

        internal override void WriteRaw(Stream stream)
        {
            // The count is in pixels. Up to 8192 pixels fill the 32768-byte buffer as R, G, B, A.
            // For example, 10000 pixels are written as 8192 and then 1808.
            int chunkByteCount = System.Math.Min(8192, bitmap.Length);
            int length = bitmap.Length;
            int o = 0;
            int index = 0;
            byte[] buffer = new byte[32768];

            while (length > 0)
            {
                index = 0;
                for (int i = 0; i < chunkByteCount; i++)
                {
                    buffer[4 * index] = (byte)((bitmap[o] >> 16) & 0xff); 
                    buffer[4 * index + 1] = (byte)((bitmap[o] >> 8) & 0xff);
                    buffer[4 * index + 2] = (byte)((bitmap[o]) & 0xff);
                    buffer[4 * index + 3] = (byte)((bitmap[o] >> 24) & 0xff);
                    o++;
                    index++;
                }
                stream.Write(buffer, 0, index * 4);
                length -= chunkByteCount;
                chunkByteCount = System.Math.Min(8192, length);
            }
        }

        internal override bool CanReuseBuffer(int width, int height)
        {
            return width * height <= bitmap.Length;
       }

        internal override void SetBitmap(object bitmap)
        {
            this.bitmap = (int[])bitmap;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            PdfGray8RenderingSurface surface = new PdfGray8RenderingSurface(this.X, this.Y, this.Width, this.Height);

            if (luminosity)
            {
                for (int i = 0; i < surface.Bitmap.Length; i++)
                {
                    // Luminosity here is the plain average of R, G and B. For example, pure red
                    // (255, 0, 0) gives 85.
                    surface.Bitmap[i] = (byte)(((bitmap[i] >> 16 & 255) + (bitmap[i] >> 8 & 255) + (bitmap[i] & 255)) / 3);
                }
            }
            else
            {
                for (int i = 0; i < surface.Bitmap.Length; i++)
                {
                    // Without luminosity, the mask value is the pixel's alpha byte.
                    surface.Bitmap[i] = (byte)(bitmap[i] >> 24 & 255);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // One row is Width × 4 bytes, copied in memory order. On little-endian iOS hardware an
            // ARGB int is stored as B, G, R, A, and swapping bytes 0 and 2 gives R, G, B, A.
            int length = this.Bounds.Width * 4;

            Buffer.BlockCopy(Bitmap, y * length, buffer, offset, length);

            byte p;
            for (int i = offset; i < length + offset; i += 4)
            {
                p = buffer[i + 2];
                buffer[i + 2] = buffer[i];
                buffer[i] = p;
            }
        }
    }
}
