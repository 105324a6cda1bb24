/*
 * Generic base for strip surfaces whose pixels live in a jagged array of rows, with T as the
 * element type. The code handles byte rows (one byte per channel) and int rows (one int per
 * pixel). The rows are kept in an object field and exposed through Bitmap as T[][]. Several
 * methods test whether T is byte to choose between the byte and the int code path. pixelSize must
 * be set before ResolveActivity, which allocates rows of width*pixelSize elements.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Imaging.Tiff;
using MivaFen.Render.Mono;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Imaging;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents base class for all images.
    /// </summary>
    public abstract class PdfStripRenderingSurface<T> : PdfRenderingSurface
        where T : struct
    {
        /// <summary>
        /// Elements per pixel in one row; it is 0 until a subclass sets it.
        /// </summary>
        protected int pixelSize;
        /// <summary>
        /// Held as object so byte and int rows can share one field. It is null until rows are
        /// supplied or allocated.
        /// </summary>
        protected object bitmap;

        /// <summary>
        /// Creates new instance of PdfStripRenderingSurface class.
        /// </summary>
        /// <param name="width">Rendering bitmap image width in pixels.</param>
        /// <param name="height">Rendering bitmap image height in pixels.</param>
        public PdfStripRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Creates new instance of PdfStripRenderingSurface class.
        /// </summary>
        public PdfStripRenderingSurface()
            : this(0, 0, 0, 0)
        {
        }

        internal PdfStripRenderingSurface(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        /// <summary>
        /// Only sets the bounds (x2 = x + width, y2 = y + height) and stores the given rows.
        /// Nothing is allocated here, even when bitmap is null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfStripRenderingSurface(T[][] bitmap, int x, int y, int width, int height)
        {
            this.Bounds = new BoundingBox(x, y, x + width, y + height);

            this.bitmap = bitmap;
        }

        internal override void CloneTextFile(int _height)
        {
            // Chooses the per-row helper by element type: DriveSettings for byte rows, otherwise
            // AssemblyLoader built over the surface viewed as int. One helper per row goes into
            // lastCaption.
            if (this is PdfStripRenderingSurface<byte>)
            {
                this.lastCaption = new DriveSettings[_height];
                for (int i = 0; i < _height; i++)
                {
                    this.lastCaption[i] = new DriveSettings(this as PdfStripRenderingSurface<byte>);
                }
            }
            else
            {
                this.lastCaption = new AssemblyLoader[_height];
                for (int i = 0; i < _height; i++)
                {
                    this.lastCaption[i] = new AssemblyLoader(this as PdfStripRenderingSurface<int>);
                }
            }
        }

        /// <summary>
        /// Get bitmap bytes.
        /// </summary>
        public T[][] Bitmap
        {
            get
            {
                // as yields null when the stored array is not a T[][], for example before rows
                // exist.
                return this.bitmap as T[][];
            }
        }

        /// <summary>
        /// The bounds and the rows are both built from the width and height arguments.
        /// </summary>
        internal override void ResolveActivity(int x, int y, int width, int height)
        {
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
            T[][] bitmap = new T[height][];
            for (int i = 0; i < height; i++)
            {
                // With pixelSize 4 and width 10, each row holds 40 elements.
                bitmap[i] = new T[width * this.pixelSize];
            }
            this.bitmap = bitmap;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            // For byte rows, alpha is the last of 4 bytes per pixel, at x*4+3. The new value (255
            // + old*alpha) >> 8 is an integer approximation of old*alpha/255: old 200 with alpha
            // 128 gives 25855 >> 8 = 100.
            if (typeof(T) == typeof(byte))
            {
                byte[][] bitmap = this.bitmap as byte[][];
                for (int y = 0; y < this.Height; y++)
                {
                    for (int x = 0; x < this.Width; x++)
                    {
                        int alphaOffset = x * 4 + 3;
                        bitmap[y][alphaOffset] = (byte)(((byte.MaxValue) + (bitmap[y][alphaOffset] * alpha)) >> 8);
                    }
                }
            }
            else
            {
                int[][] bitmap = this.bitmap as int[][];
                byte currentAlpha;

                for (int y = 0; y < this.Height; y++)
                {
                    for (int x = 0; x < this.Width; x++)
                    {
                        // For int rows, alpha is the top 8 bits of the pixel. It is scaled the
                        // same way and put back with the low 24 bits unchanged.
                        currentAlpha = (byte)(bitmap[y][x] >> 24);
                        currentAlpha = (byte)(((byte.MaxValue) + (currentAlpha * alpha)) >> 8);
                        bitmap[y][x] = (currentAlpha << 24) + (bitmap[y][x] & 0xffffff);
                    }
                }
            }
        }

        /// <summary>
        /// Masks for any strip surface are 8-bit gray strip surfaces covering the given region.
        /// </summary>
        internal override IMaskRenderingSurface SortBuilder(int x, int y, int width, int height)
        {
            return new PdfGray8StripRenderingSurface(x, y, width, height);
        }

        /// <summary>
        /// Always returns an int-based ARGB strip surface, whatever T is.
        /// </summary>
        internal override PdfRenderingSurface ClearServer(int x, int y, int width, int height)
        {
            return new PdfArgbStripRenderingSurface<int>(x, y, width, height);
        }

        internal override int AttachConfig()
        {
            return 1;
        }

        /// <summary>
        /// Writes all rows to the stream in order; byte rows go out whole.
        /// </summary>
        internal override void UncheckGroup(Stream stream)
        {
            if (typeof(T) == typeof(byte))
            {
                byte[][] bitmap = this.bitmap as byte[][];
                for (int y = 0; y < this.Height; y++)
                {
                    stream.Write(bitmap[y], 0, bitmap[y].Length);
                }
            }
            else
            {
                int[][] bitmap = this.bitmap as int[][];
                // Int rows go through one reused buffer of Width*4 bytes. Buffer.BlockCopy copies
                // the ints' bytes in memory order, so on little-endian machines the lowest byte of
                // each pixel comes first.
                byte[] lineBuffer = new byte[this.Width * 4];

                for (int y = 0; y < this.Height; y++)
                {
                    Buffer.BlockCopy(bitmap[y], 0, lineBuffer, 0, lineBuffer.Length);
                    stream.Write(lineBuffer, 0, lineBuffer.Length);
                }

            }
        }

    }
}
