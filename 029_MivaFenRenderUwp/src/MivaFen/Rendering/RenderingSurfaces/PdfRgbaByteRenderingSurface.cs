using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Render.Uwp;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Surface storing each pixel as four bytes in R, G, B, A order.
    /// </summary>
    public class PdfRgbaByteRenderingSurface : PdfByteRenderingSurface
    {
        #region Constructors

        public PdfRgbaByteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public PdfRgbaByteRenderingSurface()
        {
            AllocateBitmap(0, 0, 0, 0);
        }

        internal PdfRgbaByteRenderingSurface(int x, int y, int width, int height)
        {
            AllocateBitmap(x, y, width, height);
        }

        #endregion

        #region Methods

        internal override void AllocateBitmap(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.RgbaByte;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void CreateRenderers(int count)
        {
            renderers = new PdfByteRenderingWorkerThreadInfo[count];
            for (int index = 0; index < count; index++)
            {
                renderers[index] = new PdfByteRenderingWorkerThreadInfo(this);
            }
        }

        /// <summary>
        /// Does nothing unless IsNativeFormat is set. Otherwise it blends non-opaque pixels over white
        /// and keeps RGBA order.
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
                            red = bitmap[index];
                            green = bitmap[index + 1];
                            blue = bitmap[index + 2];

                            num = (256 - alpha) * 255;

                            red = (byte)((alpha * red + num) >> 8);
                            green = (byte)((alpha * green + num) >> 8);
                            blue = (byte)((alpha * blue + num) >> 8);

                            bitmap[index] = red;
                            bitmap[index + 1] = green;
                            bitmap[index + 2] = blue;
                            bitmap[index + 3] = 255;
                        }
                    }

                    index += 4;
                }
            }
        }

        /// <summary>
        /// Swaps rows top with bottom through a one-row buffer; with an odd Height the middle row
        /// stays in place.
        /// </summary>
        public override void FlipVertical()
        {
            int half = Height / 2;
            int size = Width * 4;
            byte[] swap = new byte[size];

            for (int index = 0; index < half; index++)
            {
                Buffer.BlockCopy(this.bitmap, index * size, swap, 0, size);
                Buffer.BlockCopy(this.bitmap, (Height - index - 1) * size, this.bitmap, index * size, size);
                Buffer.BlockCopy(swap, 0, this.bitmap, (Height - index - 1) * size, size);
            }
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfRgbaByteRenderingSurface result = new PdfRgbaByteRenderingSurface(x, y, width, height);
            if (copyData)
            {
                for (int index = 0; index < height; index++)
                {
                    Array.Copy(bitmap, ((y - Bounds.Y1 + index) * Width + (x - Bounds.X1)) * 4,
                               result.bitmap, index * width * 4, width * 4);
                }
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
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

        internal override void WriteRaw(Stream stream)
        {
            // Memory order is already R, G, B, A, so the buffer is written out unchanged.
            stream.Write(bitmap, 0, Width * Height * 4);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int index = 3; index < bitmap.Length; index += 4)
            {
                bitmap[index] = (byte)((255 + bitmap[index] * alpha) >> 8);
            }
        }

        /// <summary>
        /// Swaps bytes 0 and 2 of every pixel without blending, so the operation is its own
        /// inverse.
        /// </summary>
        public override void ConvertFromBgra()
        {
            byte temp;

            for (int index = 0; index < bitmap.Length; index += 4)
            {
                temp = bitmap[index];
                bitmap[index] = bitmap[index + 2];
                bitmap[index + 2] = temp;
            }
        }

        internal override bool CanReuseBuffer(int width, int height)
        {
            return width * height * 4 <= bitmap.Length;
        }

        internal override void SetBitmap(object resource)
        {
            bitmap = (byte[])resource;
        }

        /// <summary>
        /// Builds a two-byte-per-pixel surface holding a weighted grey value followed by the
        /// original alpha.
        /// </summary>
        internal GrayAlphaRenderingSurface ToGrayAlphaSurface()
        {
            GrayAlphaRenderingSurface result = new GrayAlphaRenderingSurface(Bounds.X1, Bounds.Y1, Bounds.Width, Bounds.Height);
            byte[] toBitmap = result.Bitmap;
            for (int i = 0, max = Width * Height; i < max; i++)
            {
                // Uses Rec. 601 luma weights; the double is truncated, so white (255,255,255)
                // gives 254 or 255 depending on rounding.
                toBitmap[2 * i] = (byte)(0.299 * bitmap[4 * i] + 0.587 * bitmap[4 * i + 1] +
                                         0.114 * bitmap[4 * i + 2]);
                toBitmap[2 * i + 1] = bitmap[4 * i + 3];
            }
            return result;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // The buffer is already RGBA, so the row is copied without reordering; count is
            // ignored.
            int pixSize = (Bounds.Width) * 4;
            Buffer.BlockCopy(Bitmap, y * pixSize, buffer, offset, pixSize);
        }

        #endregion
    }
}
