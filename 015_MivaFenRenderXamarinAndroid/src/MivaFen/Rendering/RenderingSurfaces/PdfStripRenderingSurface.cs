/*
 * Holds a bitmap as a jagged array of rows, each row holding width*pixelSize elements of T, where
 * T is byte for per-channel storage or int for packed 32-bit pixels. The constructor only records
 * Bounds and any rows passed in. Derived classes set pixelSize and then call OpenReference to
 * allocate, so the row size depends on that order. Alpha adjustment and stream output branch on
 * typeof(T): byte rows are read as four bytes per pixel with alpha last, and int pixels carry
 * alpha in the top 8 bits.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Imaging;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Core;
using MivaFen.Render.Xamarin.Android;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>Represents a base for strip tiled rendering surfaces.</summary>
    public abstract class PdfStripRenderingSurface<T> : PdfRenderingSurface where T : struct
    {
        /// <summary>the byte size of a single pixel.</summary>
        protected int pixelSize;

        /// <summary>
        /// Stored as object and cast by Bitmap; the cast gives null if the stored array is not a
        /// T[][].
        /// </summary>
        protected object bitmap;

        ///<summary>Initializes a new instance of the <see cref="PdfStripRenderingSurface{T}"/> class.</summary>
        public PdfStripRenderingSurface(int width, int height) : this(0, 0, width, height)
        {
        }

        ///<summary>Initializes a new instance of the <see cref="PdfStripRenderingSurface{T}"/> class.</summary>
        public PdfStripRenderingSurface() : this(0, 0, 0, 0)
        {
        }

        internal PdfStripRenderingSurface(int x, int y, int width, int height) : this(null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfStripRenderingSurface(T[][] bitmap, int x, int y, int width, int height)
        {
            Bounds = new BoundingBox(x, y, x + width, y + height);
            this.bitmap = bitmap;
        }

        internal override void ExtractMethod(int count)
        {
            // Byte surfaces get MemoryType helpers; every other surface gets DriveStream helpers
            // built on its int view.
            if ((object)this is PdfStripRenderingSurface<byte>)
            {
                var currentSurface = (object)this as PdfStripRenderingSurface<byte>;
                activeCancel = new MemoryType[count];
                for (int j = 0; j < count; j++)
                {
                    activeCancel[j] = new MemoryType(currentSurface);
                }
            }
            else
            {
                activeCancel = new DriveStream[count];
                for (int j = 0; j < count; j++)
                {
                    activeCancel[j] = new DriveStream((object)this as PdfStripRenderingSurface<int>);
                }
            }
        }

        /// <summary>Gets the bitmap data.</summary>
        /// <value>The bitmap data.</value>
        public T[][] Bitmap
        {
            get
            {
                return bitmap as T[][];
            }
        }

        internal override void OpenReference(int x, int y, int width, int height)
        {
            Bounds = new BoundingBox(x, y, x + width, y + height);
            var newBitmap = new T[height][];
            for (int i = 0; i < height; i++)
            {
                // pixelSize must already be set; with its default of 0 every row would be empty.
                newBitmap[i] = new T[width * pixelSize];
            }
            bitmap = newBitmap;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            if (typeof(T) == typeof(byte))
            {
                var bitmap = this.bitmap as byte[][];
                for (int m = 0; m < Height; m++)
                {
                    for (int n = 0; n < Width; n++)
                    {
                        // The new alpha is (255 + a*alpha) >> 8. For example, a=255 with alpha=128
                        // gives 32895>>8 = 128, and alpha=255 leaves 255 unchanged.
                        bitmap[m][4 * n + 3] = (byte)((0xff + bitmap[m][4 * n + 3] * alpha) >> 8);
                    }
                }
            }
            else
            {
                byte s;
                int[][] tBitmap = this.bitmap as int[][];
                for (int m = 0; m < Height; m++)
                {
                    for (int n = 0; n < Width; n++)
                    {
                        s = (byte)(tBitmap[m][n] >> 24);
                        s = (byte)((0xff + s * alpha) >> 8);
                        // Only the top byte is replaced, and the low 24 colour bits are kept.
                        tBitmap[m][n] = (s << 24) + (tBitmap[m][n] & 0xffffff);
                    }
                }
            }
        }

        internal override IMaskRenderingSurface AllocateDevice(int x, int y, int width, int height)
        {
            // Masks for strip surfaces are 8-bit gray strip surfaces covering the given area.
            return new PdfGray8StripRenderingSurface(x, y, width, height);
        }

        internal override PdfRenderingSurface DisableOptions(int x, int y, int width, int height)
        {
            // Intermediate surfaces are ARGB strip surfaces with pixels packed into ints.
            return new PdfArgbStripRenderingSurface<int>(x, y, width, height);
        }

        internal override int SplitXmlFile()
        {
            return 1;
        }

        internal override void SortContext(Stream target)
        {
            // Rows are written one after another with no header or padding.
            if (typeof(T) == typeof(byte))
            {
                byte[][] bItmap = bitmap as byte[][];
                for (int i = 0; i < Height; i++)
                {
                    target.Write(bItmap[i], 0, bItmap[i].Length);
                }
            }
            else
            {
                byte[] temp;
                int[][] bitmap = this.bitmap as int[][];
                temp = new byte[Width * 4];
                for (int i = 0; i < Height; i++)
                {
                    // BlockCopy copies each int's bytes as they lie in memory, so the byte order
                    // of the output follows the platform.
                    Buffer.BlockCopy(bitmap[i], 0, temp, 0, temp.Length);
                    target.Write(temp, 0, temp.Length);
                }
            }
        }
    }
}
