#if PDFWINRENDEREN || DEBUG

using System;
using System.IO;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfArgbStripRenderingSurface<T> : PdfStripRenderingSurface<T> where T : struct
    {
        #region ctors

        public PdfArgbStripRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public PdfArgbStripRenderingSurface()
            : this(0, 0, 0, 0)
        {
        }

        internal PdfArgbStripRenderingSurface(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal PdfArgbStripRenderingSurface(T[][] bitmap, int x, int y, int width, int height)
            : base(bitmap, x, y, width, height)
        {
            if (typeof(T) == typeof(byte))
            {
                type = PdfRenderingSurfaceType.ArgbByte;
                pixelSize = 4;
            }
            else
            {
                type = PdfRenderingSurfaceType.ArgbInt;
                pixelSize = 1;
            }
            if (bitmap == null)
            {
                AllocatePartition(x, y, width, height);
            }
            hasAlphaChannel = true;
            channelCount = 4;
        }

        #endregion

        internal override void AllocatePartition(int x, int y, int width, int height)
        {
            base.AllocatePartition(x, y, width, height);
        }

        #region Public members

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            if (typeof(T) == typeof(byte))
            {
                foreach (byte[] line in Bitmap as byte[][])
                {
                    for (int i = 0; i < line.Length; i += 4)
                    {
                        line[i] = r;
                        line[i + 1] = g;
                        line[i + 2] = b;
                        line[i + 3] = a;
                    }
                }
            }
            else
            {
                int d = (a << 24) + (r << 16) + (g << 8) + b;
                foreach (int[] line in Bitmap as int[][])
                {
                    for (int i = 0; i < line.Length; i++)
                    {
                        line[i] = d;
                    }
                }
            }
        }

        #endregion

        internal override void BatchBuildDatabase()
        {
            if (typeof(T) == typeof(byte))
            {
                byte t;
                byte[][] bitmap = Bitmap as byte[][];

                for (int i = 0; i < bitmap.Length; i++)
                {
                    byte[] line = bitmap[i];
                    for (int j = 0; j < line.Length; j += 4)
                    {
                        t = line[j + 3];
                        line[j + 3] = line[j + 2];
                        line[j + 2] = line[j + 1];
                        line[j + 1] = line[j];
                        line[j] = t;
                    }
                }

                if (ChangePlugin)
                {
                    byte r;
                    byte g;
                    byte b;
                    byte a;
                    int z;

                    for (int i = 0; i < bitmap.Length; i++)
                    {
                        byte[] line = bitmap[i];
                        for (int j = 0; j < line.Length; j += 4)
                        {
                            a = line[j + 0];
                            if (a < 255)
                            {
                                if (a == 0)
                                {
                                    line[j] = line[j + 1] = line[j + 2] = line[j + 3] = 255;
                                }
                                else
                                {
                                    r = line[j + 1];
                                    g = line[j + 2];
                                    b = line[j + 3];

                                    z = (256 - a) * 255;

                                    r = ((byte)((a * r + z) >> 8));
                                    g = ((byte)((a * g + z) >> 8));
                                    b = ((byte)((a * b + z) >> 8));
                                    line[j] = 255;
                                    line[j + 1] = r;
                                    line[j + 2] = g;
                                    line[j + 3] = b;
                                }
                            }
                        }
                    }
                }
            }
            else if (ChangePlugin)
            {
                byte r;
                byte g;
                byte b;
                byte a;
                int z;

                int[][] bitmap = Bitmap as int[][];
                for (int h = 0; h < bitmap.Length; h++)
                {
                    int[] line = bitmap[h];
                    for (int j = 0; j < line.Length; j++)
                    {
                        a = (byte)(line[j] >> 24);
                        if (a < 255)
                        {
                            if (a == 0)
                            {
                                line[j] = unchecked((int)0xFFFFFFFF);
                            }
                            else
                            {
                                r = (byte)(line[j] >> 16);
                                g = (byte)(line[j] >> 8);
                                b = (byte)(line[j]);

                                z = (256 - a) * 255;

                                r = ((byte)((a * r + z) >> 8));
                                g = ((byte)((a * g + z) >> 8));
                                b = ((byte)((a * b + z) >> 8));
                                line[j] = unchecked((int)0xFF000000) + (r << 16) + (g << 8) + b;
                            }
                        }
                    }
                }
            }
        }

        internal override bool IncreaseSelection(int x, int y)
        {
            T[][] bitmap = Bitmap;
            if (bitmap.Length >= y && !(bitmap[0].Length < x * pixelSize))
            {
                return true;
            }
            return false;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfArgbStripRenderingSurface<T> surface = new PdfArgbStripRenderingSurface<T>(x, y, width, height);

            if (copyData)
            {
                if (typeof(T) == typeof(byte))
                {
                    byte[][] bitmap = Bitmap as byte[][];
                    byte[][] surfaceBitmap = surface.Bitmap as byte[][];
                    for (int i = 0; i < height; i++)
                    {
                        Array.Copy(bitmap[y - Bounds.Y1 + i], (x - Bounds.X1) * 4, surfaceBitmap[i], 0, width * 4);
                    }
                }
                else
                {
                    int[][] bitmap = Bitmap as int[][];
                    int[][] surfaceBitmap = surface.Bitmap as int[][];
                    for (int i = 0; i < height; i++)
                    {
                        Array.Copy(bitmap[y - Bounds.Y1 + i], x - Bounds.X1, surfaceBitmap[i], 0, width);
                    }
                }
            }

            return surface;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            if (typeof(T) == typeof(int))
            {
                PdfGray8StripRenderingSurface alpha = new PdfGray8StripRenderingSurface(X, Y, Width, Height);

                byte[][] alphaBitmap = alpha.Bitmap;
                int[][] bitmap = Bitmap as int[][];

                if (luminosity)
                {
                    for (int h = 0; h < Height; h++)
                    {
                        for (int w = 0; w < Width; w++)
                        {
                            alphaBitmap[h][w] = (byte)((((bitmap[h][w] >> 16) & 0xFF) + ((bitmap[h][w] >> 8) & 0xFF) + (bitmap[h][w] & 0xFF)) / 3);
                        }
                    }
                }
                else
                {
                    for (int h = 0; h < Height; h++)
                    {
                        for (int w = 0; w < Width; w++)
                        {
                            alphaBitmap[h][w] = (byte)((bitmap[h][w] >> 24) & 0xFF);
                        }
                    }
                }

                return alpha;
            }
            throw new NotSupportedException();
        }

        /// <summary>Saves bitmap to stream.</summary>
        /// <param name="stream">The stream.</param>
        internal override void DisposeSymbol(Stream stream, int[] positions, int[] lengths)
        {
            int pitch = Width * 4;
            byte t;
            byte[] buffer = new byte[pitch];

            if (typeof(T) == typeof(byte))
            {
                byte[][] bitmap = Bitmap as byte[][];
                for (int j = 0; j < Height; j++)
                {
                    Buffer.BlockCopy(bitmap[j], 0, buffer, 0, pitch);
                    for (int i = 0; i < pitch; i += 4)
                    {
                        t = buffer[i];
                        buffer[i] = buffer[i + 1];
                        buffer[i + 1] = buffer[i + 2];
                        buffer[i + 2] = buffer[i + 3];
                        buffer[i + 3] = t;
                    }
                    positions[j] = (int)stream.Position;
                    stream.Write(buffer, 0, pitch);
                    lengths[j] = pitch;
                }
            }
            else
            {
                int[][] bitmap = Bitmap as int[][];
                for (int j = 0; j < Height; j++)
                {
                    Buffer.BlockCopy(bitmap[j], 0, buffer, 0, pitch);
                    for (int i = 0; i < buffer.Length; i += 4)
                    {
                        t = buffer[i + 2];
                        buffer[i + 2] = buffer[i];
                        buffer[i] = t;
                    }
                    positions[j] = (int)stream.Position;
                    stream.Write(buffer, 0, pitch);
                    lengths[j] = pitch;
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int w = Bounds.Width * 4;
            byte t;
            if (typeof(T) == typeof(byte))
            {
                Buffer.BlockCopy((Bitmap as byte[][])[y], 0, buffer, offset, w);
                for (int i = offset; i < w + offset; i += 4)
                {
                    t = buffer[i];
                    buffer[i] = buffer[i + 1];
                    buffer[i + 1] = buffer[i + 2];
                    buffer[i + 2] = buffer[i + 3];
                    buffer[i + 3] = t;
                }
            }
            else
            {
                Buffer.BlockCopy((Bitmap as int[][])[y], 0, buffer, offset, w);
                for (int i = offset; i < w + offset; i += 4)
                {
                    t = buffer[i + 2];
                    buffer[i + 2] = buffer[i];
                    buffer[i] = t;
                }
            }
        }
    }
}
#endif
