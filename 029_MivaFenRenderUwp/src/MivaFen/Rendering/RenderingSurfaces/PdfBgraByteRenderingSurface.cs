using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Render.Uwp;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Surface storing each pixel as four bytes in B, G, R, A order, so the byte array holds
    /// Width*Height*4 entries.
    /// </summary>
    public class PdfBgraByteRenderingSurface : PdfByteRenderingSurface
    {
        #region Constructors

        public PdfBgraByteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public PdfBgraByteRenderingSurface()
        {
            AllocateBitmap(0, 0, 0, 0);
        }

        internal PdfBgraByteRenderingSurface(int x, int y, int width, int height)
        {
            AllocateBitmap(x, y, width, height);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resets the surface to a new, cleared buffer and sets its bounds; any earlier pixel data
        /// is dropped.
        /// </summary>
        internal override void AllocateBitmap(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = new byte[width*height*4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraByte;
            Bounds = new Core.BoundingBox(x, y, x + width, y + height);
        }

        /// <summary>
        /// Creates one PdfByteRenderingWorkerThreadInfo per requested slot, each bound to this surface; a count of
        /// zero leaves an empty set.
        /// </summary>
        internal override void CreateRenderers(int count)
        {
            renderers = new PdfByteRenderingWorkerThreadInfo[count];
            for (int index = 0; index < count; index++)
            {
                renderers[index] = new PdfByteRenderingWorkerThreadInfo(this);
            }
        }

        /// <summary>
        /// Recolors every pixel whose alpha is non-zero and keeps its alpha; fully transparent
        /// pixels stay as they are.
        /// </summary>
        public override void SetColorForOpaquePixelsInNativeFormat(int argb)
        {
            // Low byte first, so the blue of the ARGB value lands in byte 0, matching BGRA memory
            // order.
            byte[] v = { (byte) (argb & 0xff), (byte) ((argb >> 8) & 0xff), (byte) ((argb >> 16) & 0xff) };

            for (int p = 0, count = Width*Height*4; p < count; p += 4)
            {
                if (bitmap[p + 3] != 0)
                {
                    Buffer.BlockCopy(v, 0, bitmap, p, 3);
                }
            }
        }

        /// <summary>
        /// Does nothing unless IsNativeFormat is set. Otherwise it blends each pixel over white and
        /// makes it opaque, keeping BGRA order.
        /// </summary>
        public override void ConvertFromBgra()
        {
            if (!IsNativeFormat)
            {
                return;
            }

            int index = 0;
            int bytemax = bitmap.Length;

            byte red;
            byte green;
            byte blue;
            byte alpha;
            int num;
            while (index < bytemax)
            {
                alpha = bitmap[index + 3];

                if (alpha < 255)
                {
                    if (alpha == 0)
                    {
                        // Fully transparent pixels become opaque white, so the blend below never
                        // runs with alpha 0.
                        bitmap[index] = bitmap[index + 1] = bitmap[index + 2] = bitmap[index + 3] = 255;
                    }
                    else
                    {
                        blue = bitmap[index];
                        green = bitmap[index + 1];
                        red = bitmap[index + 2];

                        // White weighted by the missing coverage. For example, alpha 128 and red 0
                        // give (0 + 128*255) >> 8 = 127.
                        num = (256 - alpha)*255;

                        // The shift by 8 divides by 256, not 255, so results can run one step
                        // below the exact blend.
                        red = (byte) ((alpha*red + num) >> 8);
                        green = (byte) ((alpha*green + num) >> 8);
                        blue = (byte) ((alpha*blue + num) >> 8);

                        bitmap[index] = blue;
                        bitmap[index + 1] = green;
                        bitmap[index + 2] = red;
                        bitmap[index + 3] = 255;
                    }
                }

                index += 4;
            }
        }

        /// <summary>
        /// Turns RGBA bytes into BGRA in place. With IsNativeFormat set, non-opaque pixels are also
        /// blended over white; otherwise only R and B are swapped.
        /// </summary>
        public override void ConvertFromRgba()
        {
            if (IsNativeFormat)
            {
                int index = 0;
                int bytemax = bitmap.Length;

                byte red;
                byte green;
                byte blue;
                byte alpha;
                int num;
                while (index < bytemax)
                {
                    alpha = bitmap[index + 3];

                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            bitmap[index] = bitmap[index + 1] = bitmap[index + 2] = bitmap[index + 3] = 255;
                        }
                        else
                        {
                            // Read in RGBA order but written back in BGRA order below, so the
                            // blend and the channel swap happen in one pass.
                            red = bitmap[index];
                            green = bitmap[index + 1];
                            blue = bitmap[index + 2];

                            num = (256 - alpha)*255;

                            red = (byte) ((alpha*red + num) >> 8);
                            green = (byte) ((alpha*green + num) >> 8);
                            blue = (byte) ((alpha*blue + num) >> 8);

                            bitmap[index] = blue;
                            bitmap[index + 1] = green;
                            bitmap[index + 2] = red;
                            bitmap[index + 3] = 255;
                        }
                    }
                    else
                    {
                        // Opaque pixels need no blend, only the R and B swap.
                        blue = bitmap[index];
                        bitmap[index] = bitmap[index + 2];
                        bitmap[index + 2] = blue;
                    }

                    index += 4;
                }
            }
            else
            {
                int index = 0;
                int bytemax = bitmap.Length;
                byte temp;

                while (index < bytemax)
                {
                    temp = bitmap[index];
                    bitmap[index] = bitmap[index + 2];
                    bitmap[index + 2] = temp;

                    index += 4;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfBgraByteRenderingSurface result = new PdfBgraByteRenderingSurface(x, y, width, height);
            if (copyData)
            {
                for (int index = 0; index < height; index++)
                {
                    // Source offset is the row within this surface times its own Width; the target
                    // is packed with the new width.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + index)*Width + (x - Bounds.X1))*4,
                               result.bitmap, index*width*4, width*4);
                }
            }

            return result;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (int index = 0; index < bitmap.Length; )
            {
                bitmap[index++] = r;
                bitmap[index++] = g;
                bitmap[index++] = b;
                bitmap[index++] = a;
            }
        }

        /// <summary>
        /// Writes the pixels row by row in R, G, B, A order, reusing one row buffer.
        /// </summary>
        internal override void WriteRaw(Stream stream)
        {
            int index = 0;

            byte[] buffer = new byte[4*Width];

            for (int y = 0; y < Height; y++)
            {
                index = 4*y*Width;
                for (int x = 0; x < Width; x++)
                {
                    buffer[4*x] = bitmap[index + 2];
                    buffer[4*x + 1] = bitmap[index + 1];
                    buffer[4*x + 2] = bitmap[index];
                    buffer[4*x + 3] = bitmap[index + 3];

                    index += 4;
                }

                stream.Write(buffer, 0, buffer.Length);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            PdfGray8RenderingSurface result = new PdfGray8RenderingSurface(X, Y, Width, Height);

            if (luminosity)
            {
                for (int index = 0; index < result.Bitmap.Length; index++)
                {
                    // Plain average with no channel weighting, so channel order does not change
                    // the result.
                    result.Bitmap[index] = (byte) ((bitmap[4*index] + bitmap[4*index + 1] + bitmap[4*index + 2])/3);
                }
            }
            else
            {
                for (int index = 0; index < result.Bitmap.Length; index++)
                {
                    result.Bitmap[index] = bitmap[4*index + 3];
                }
            }

            return result;
        }

        /// <summary>
        /// True when a width by height block of 4-byte pixels fits in the buffer.
        /// </summary>
        internal override bool CanReuseBuffer(int width, int height)
        {
            return width*height*4 <= bitmap.Length;
        }

        internal override void SetBitmap(object resource)
        {
            bitmap = (byte[]) resource;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int pixels = Bounds.Width*4;
            Buffer.BlockCopy(Bitmap, y*pixels, buffer, offset, pixels);
            byte swap;

            for (int index = offset; index < pixels + offset; index += 4)
            {
                swap = buffer[index + 2];
                buffer[index + 2] = buffer[index];
                buffer[index] = swap;
            }
        }

        #endregion
    }
}
