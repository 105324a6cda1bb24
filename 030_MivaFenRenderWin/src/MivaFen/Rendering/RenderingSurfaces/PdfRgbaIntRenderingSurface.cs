#if PDFWINRENDEREN || DEBUG

using System;
using System.IO;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfRgbaIntRenderingSurface : PdfIntRenderingSurface
    {
        #region Constructor

        /// <summary>
        /// Initializes new instance of the <see cref="PdfRgbaIntRenderingSurface"/> class.
        /// </summary>
        public PdfRgbaIntRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public PdfRgbaIntRenderingSurface()
        {
            AllocatePartition(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes new instance of the <see cref="PdfRgbaIntRenderingSurface" /> class.
        /// </summary>
        /// <param name="bitmap">The bitmap.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfRgbaIntRenderingSurface(int[] bitmap, int x, int y, int width, int height)
        {
            Initialize(bitmap, x, y, width, height);
        }

        internal PdfRgbaIntRenderingSurface(int x, int y, int width, int height)
        {
            AllocatePartition(x, y, width, height);
        }

        #endregion

        internal override void AllocatePartition(int x, int y, int width, int height)
        {
            Initialize(new int[width * height], x, y, width, height);
        }

        internal void Initialize(int[] bitmap, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            this.bitmap = bitmap;
            if (bitmap == null)
            {
                this.bitmap = new int[width * height];
            }
            channelCount = 4;
            type = PdfRenderingSurfaceType.RgbaInt;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void DisconnectFile()
        {
            byte r;
            byte g;
            byte b;
            byte a;

            if (ChangePlugin)
            {
                int z;

                for (int i = 0; i < bitmap.Length; i++)
                {
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)(bitmap[i] & 0xFF);
                    a = (byte)((bitmap[i] >> 24));

                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            b = g = r = a = 255;
                        }
                        else
                        {
                            z = (256 - a) * 255;

                            r = (byte)((a * r + z) >> 8);
                            g = (byte)((a * g + z) >> 8);
                            b = (byte)((a * b + z) >> 8);
                        }
                    }
                    bitmap[i] = (r << 24) + (g << 16) + (b << 8) + a;
                }
            }
            else
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    a = (byte)((bitmap[i] >> 24) & 0xFF);
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)(bitmap[i] & 0xFF);

                    bitmap[i] = (r << 24) + (g << 16) + (b << 8) + a;
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfRgbaIntRenderingSurface surface = new PdfRgbaIntRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bitmap, (y - Bounds.Y1 + i) * Width + (x - Bounds.X1), surface.bitmap, i * width, width);
                }
            }

            return surface;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            int d = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = d;
            }
        }

        internal override void OrderEditor(Stream stream)
        {
            int count = Math.Min(8192, bitmap.Length);
            int allCount = bitmap.Length;
            int index = 0;
            int pixels = 0;

            byte[] buffer = new byte[count * 4];

            while (allCount > 0)
            {
                pixels = 0;
                for (int i = 0; i < count; i++)
                {
                    buffer[4 * pixels] = (byte)(bitmap[index] & 255);
                    buffer[4 * pixels + 1] = (byte)((bitmap[index] >> 8) & 255);
                    buffer[4 * pixels + 2] = (byte)((bitmap[index] >> 16) & 255);
                    buffer[4 * pixels + 3] = (byte)((bitmap[index] >> 24) & 255);

                    index++;
                    pixels++;
                }

                stream.Write(buffer, 0, pixels * 4);

                allCount -= count;
                count = Math.Min(8192, allCount);
            }
        }

        internal override bool IncreaseSelection(int x, int y)
        {
            return x * y <= bitmap.Length;
        }

        internal override void ConnectMemory(object bitmap)
        {
            this.bitmap = (int[])bitmap;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int w = Bounds.Width * 4;
            Buffer.BlockCopy(this.Bitmap, y * w, buffer, offset, w);

            byte t;
            for (int i = offset; i < w + offset; i += 4)
            {
                t = buffer[i + 3];
                buffer[i + 3] = buffer[i];
                buffer[i] = t;
                t = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = t;
            }
        }
    }
}
#endif
