/*
 * Implements a gray surface with an alpha channel whose pixels are stored as one byte array per
 * row, two bytes per pixel: gray first, then alpha. Every constructor chains to the five-argument
 * one, which allocates rows only when none are supplied. Clear, SetColorForOpaquePixels and
 * AdjustAlpha walk every row array in the same two-byte steps. CreateCompatibleSurface copies
 * whole row spans into a new instance.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Gray8 rendering surface with an alpha channel, stored in strips.
    /// </summary>
    internal class VectorAttribute : PdfStripRenderingSurface<byte>
    {
        #region [  Public operations  ]

        /// <summary>
        /// Initializes a new instance of the VectorAttribute class.
        /// </summary>
        internal VectorAttribute(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the VectorAttribute class.
        /// </summary>
        internal VectorAttribute()
            : this(0, 0, 0, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the VectorAttribute class.
        /// </summary>
        internal VectorAttribute(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the VectorAttribute class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal VectorAttribute(byte[][] strips, int x, int y, int width, int height)
            : base(strips, x, y, width, height)
        {
            this.type = PdfRenderingSurfaceType.Gray8;
            // Two bytes per pixel: gray at even offsets, alpha at the following odd offset, as
            // Clear and AdjustAlpha index them.
            this.pixelSize = 2;

            // Row arrays passed in by the caller are used as given; storage is allocated only when
            // none are supplied.
            if (strips == null)
            {
                this.AllocatePartition(x, y, width, height);
            }

            this.hasAlphaChannel = true;
            this.channelCount = 1;
        }

        #endregion

        #region [  Rendering surface methods  ]


        internal override void OpenRegistry(int count)
        {
            // Replaces any previous wrappers with count VectorContext instances bound to this
            // surface.
            this.wrapperMap = new VectorContext[count];
            for (int i = 0; i < count; i++)
            {
                this.wrapperMap[i] = new VectorContext(this);
            }
        }

        internal override void AllocatePartition(int x, int y, int width, int height)
        {
            // Allocation is left entirely to the strip base class.
            base.AllocatePartition(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Gray is the plain RGB average and the alpha byte takes a directly. Clear(255, 0, 0,
            // 255) writes 85 and 255 into each pixel pair.
            byte val = (byte)((int)(r + g + b) / 3);

            foreach (byte[] band in this.Bitmap)
            {
                for (int i = 0; i < band.Length;)
                {
                    band[i] = val;
                    band[i + 1] = a;
                    i += this.pixelSize;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetColorForOpaquePixels(int argb)
        {
            // The top alpha byte of argb is ignored. For 0xFF3060C0 this gives r=48, g=96, b=192
            // and a gray of 336/3 = 112.
            byte r = (byte)((argb >> 16) & 0xFF);
            byte g = (byte)((argb >> 8) & 0xFF);
            byte b = (byte)((argb >> 0) & 0xFF);

            byte val = (byte)((int)(r + g + b) / 3);

            for (int i = 0; i < this.Width * this.Height * 2;)
            {
                foreach (byte[] band in this.Bitmap)
                {
                    for (int j = 0; j < band.Length;)
                    {
                        // Only pixels with nonzero alpha are recoloured; fully transparent pixels
                        // keep their old gray byte.
                        if (band[j + 1] != 0x00)
                        {
                            band[j] = val;
                        }
                        j += this.pixelSize;
                    }
                    continue;
                }
                i += 2;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            VectorAttribute surface = new VectorAttribute(x, y, width, height);

            if (copyData)
            {
                byte[][] sourceData = this.Bitmap;
                byte[][] destinationData = surface.Bitmap;

                for (int i = 0; i < height; i++)
                {
                    // Each target row takes width*2 bytes from source row (y - Y1) + i, starting
                    // at byte (x - X1)*2. With Y1=0, X1=0, x=3 and y=5, row 0 reads from source
                    // row 5 at byte 6.
                    Array.Copy(sourceData[(y - this.Bounds.Y1) + i], (x - this.Bounds.X1) * 2, destinationData[i], 0, width * 2);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (byte[] band in this.Bitmap)
            {
                for (int i = 0; i < band.Length; i += 2)
                {
                    // Only the alpha bytes are scaled, by about alpha/255, and the gray bytes are
                    // untouched. There is no shortcut for alpha=255.
                    band[i + 1] = (byte)((255 + band[i + 1] * alpha) >> 8);
                }
            }
        }


        /// <summary>
        /// Nothing needs preparing for this surface.
        /// </summary>
        internal override void BatchBuildDatabase()
        {
        }

        internal override bool IncreaseSelection(int width, int height)
        {
            byte[][] bitmap = this.Bitmap;

            // Requires at least height rows and a first row with room for width pixels; only the
            // first row's length is checked.
            if (bitmap.Length < height || bitmap[0].Length < width * this.pixelSize)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
