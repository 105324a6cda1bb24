#if PDFWINRENDEREN || DEBUG

using System;
using System.IO;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfRgbaByteRenderingSurface : PdfByteRenderingSurface
    {
        #region Constructor

        /// <summary>
        /// Initializes new instance of the <see cref="PdfRgbaByteRenderingSurface"/>.
        /// </summary>
        /// <param name="width">Width of rendering surface in pixels.</param>
        /// <param name="height">Height of rendering surface in pixels.</param>
        public PdfRgbaByteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes new instance of the <see cref="PdfRgbaByteRenderingSurface"/>.
        /// </summary>
        public PdfRgbaByteRenderingSurface()
        {
            AllocatePartition(0, 0, 0, 0);
        }

        internal PdfRgbaByteRenderingSurface(int x, int y, int width, int height)
        {
            AllocatePartition(x, y, width, height);
        }

        #endregion

        internal override void AllocatePartition(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.RgbaByte;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }
        internal override void OpenRegistry(int width)
        {
            wrapperMap = new PdfRenderingSurfaceIndexer[width];
            for (int i = 0; i < width; i++)
            {
                wrapperMap[i] = new PdfRenderingSurfaceIndexer(this);
            }
        }

        #region Conversion & Transformation

        public override void ConvertFromRgba()
        {
            if (ChangePlugin)
            {
                byte r;
                byte g;
                byte b;
                byte a;
                int z;

                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    a = bitmap[i + 3];
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        }
                        else
                        {
                            r = bitmap[i];
                            g = bitmap[i + 1];
                            b = bitmap[i + 2];

                            z = (256 - a) * 255;

                            r = ((byte)((a * r + z) >> 8));
                            g = ((byte)((a * g + z) >> 8));
                            b = ((byte)((a * b + z) >> 8));

                            bitmap[i] = r;
                            bitmap[i + 1] = g;
                            bitmap[i + 2] = b;
                            bitmap[i + 3] = 255;
                        }
                    }
                }
            }
        }

        public override void FlipVertical()
        {
            int h2 = Height / 2;
            int w = Width * 4;
            byte[] t = new byte[w];
            for (int i = 0; i < h2; i++)
            {
                Buffer.BlockCopy(bitmap, i * w, t, 0, w);
                Buffer.BlockCopy(bitmap, (Height - i - 1) * w, bitmap, i * w, w);
                Buffer.BlockCopy(t, 0, bitmap, (Height - i - 1) * w, w);
            }
        }

        #endregion

        /// <summary>
        /// Creates new compatible PdfRenderingSurface.
        /// </summary>
        /// <param name="x">X coordinate of left up point of the PdfRenderingSurface.</param>
        /// <param name="y">Y coordinate of left up point of the PdfRenderingSurface.</param>
        /// <param name="width">Width of created PdfRenderingSurface.</param>
        /// <param name="height">Height of created PdfRenderingSurface.</param>
        /// <param name="copyData">A value indicating whether copy the data from existing PdfRenderingSurface.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfRgbaByteRenderingSurface surface = new PdfRgbaByteRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 4, surface.bitmap, i * width * 4, width * 4);
                }
            }

            return surface;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        internal override void OrderEditor(Stream stream)
        {
            stream.Write(bitmap, 0, Width * Height * 4);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i + 3] = (byte)((255 + bitmap[i + 3] * alpha) >> 8);
            }
        }

        public override void ConvertFromBgra()
        {
            byte b;
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                b = bitmap[i];
                bitmap[i] = bitmap[i + 2];
                bitmap[i + 2] = b;
            }
        }

        internal override bool IncreaseSelection(int x, int y)
        {
            return x * y * 4 <= bitmap.Length;
        }

        internal override void ConnectMemory(object bitmap)
        {
            this.bitmap = (byte[])bitmap;
        }

        internal PdfGrayAlpha8RenderingSurface ListComponent()
        {
            PdfGrayAlpha8RenderingSurface surface = new PdfGrayAlpha8RenderingSurface(Bounds.X1, Bounds.Y1, Bounds.Width, Bounds.Height);

            byte[] bitmap = surface.Bitmap;

            int count = Width * Height;

            for (int i = 0; i < count; i++)
            {
                bitmap[2 * i] = (byte)((0.299 * this.bitmap[4 * i]) + (0.587 * this.bitmap[4 * i + 1]) + (0.114 * this.bitmap[4 * i + 2]));
                bitmap[2 * i + 1] = this.bitmap[4 * i + 3];
            }

            return surface;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int w = Bounds.Width * 4;
            Buffer.BlockCopy(this.Bitmap, y * w, buffer, offset, w);
        }
    }
}
#endif
