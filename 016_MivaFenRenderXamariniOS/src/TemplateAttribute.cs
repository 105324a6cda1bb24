using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class TemplateAttribute : PdfByteRenderingSurface
    {
        #region Methods

        #region Public

        /// <summary>
        /// Create a new surface of a specified size.
        /// </summary>
        internal TemplateAttribute(int width, int height)
            : this(0, 0, width, height)
        {
            // Transparency flag set here only.
            this.hasAlphaChannel = true;
        }

        /// <summary>
        /// Create a new empty surface.
        /// </summary>
        internal TemplateAttribute()
        {
            this.SelectTeltanex(0, 0, 0, 0);
        }

        /// <summary>
        /// Create a new surface of a specified size.
        /// </summary>
        /// <param name="x">Horizontal coordinate on the x-axis of surface's top-left corner.</param>
        /// <param name="y">Vertical coordinate on the y-axis of surface's top-left corner.</param>
        /// <param name="width">Width of the surface.</param>
        /// <param name="height">Height of the surface.</param>
        internal TemplateAttribute(int x, int y, int width, int height)
        {
            this.SelectTeltanex(x, y, width, height);
        }

        /// <summary>
        /// Initialize bitmap with a specified position and size.
        /// </summary>
        /// <param name="x">Horizontal coordinate on the x-axis of surface's top-left corner.</param>
        /// <param name="y">Vertical coordinate on the y-axis of surface's top-left corner.</param>
        /// <param name="width">Width of the surface.</param>
        /// <param name="height">Height of the surface.</param>
        internal override void SelectTeltanex(int x, int y, int width, int height)
        {
            // Two bytes per pixel: byte 0 is the grey level and byte 1 is alpha.
            this.categoryCount = width;
            this.filterPosition = height;
            bitmap = new byte[width * height * 2];
            channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;

            // The right and bottom edges are x + width and y + height.
            Bounds = new BoundingBox(x, y, x + this.categoryCount, y + this.filterPosition);
        }

        /// <summary>
        /// Initialize readers writer locks array.
        /// </summary>
        /// <param name="readWriteLockCount">Number of readers/writer locks to initialize.</param>
        internal override void SelectTextFile(int readWriteLockCount)
        {
            // One ImageManager per slot, each bound to this surface. Any previous array is
            // replaced.
            messageCollection = new ImageManager[readWriteLockCount];

            for (int i = 0; i < readWriteLockCount; i++)
            {
                messageCollection[i] = new ImageManager(this);
            }
        }

        /// <summary>
        /// Sets color for all opaque pixels.
        /// </summary>
        /// <param name="argb">Color to use for all pixels which alpha channel value is greater than zero.</param>
        public override void SetColorForOpaquePixels(int argb)
        {
            // Only the RGB part of argb is used; its alpha byte is ignored.
            int r = (argb >> 16) & 0xff;
            int g = (argb >> 8) & 0xff;
            int b = argb & 0xff;
            // Grey is the plain average of the three channels. For pure red (255, 0, 0) this gives
            // 85.
            byte luminosity = (byte)((r + g + b) / 3);

            byte ga;
            for (int i = 0; i < categoryCount * filterPosition * 2; i = i + 2)
            {
                ga = this.bitmap[i + 1];
                // Any pixel with non-zero alpha is recoloured, not only fully opaque ones. Alpha
                // itself is never changed.
                if (ga != 0)
                {
                    this.bitmap[i] = luminosity;
                }
            }
        }

        #endregion

        internal override void SortNetwork()
        {
        }

        #region IPdfRenderingSurface

        /// <summary>
        /// Create a new surface of a specified size which is compatible with the current surface.
        /// </summary>
        /// <param name="x">Horizontal coordinate on the x-axis of surface's top-left corner.</param>
        /// <param name="y">Vertical coordinate on the y-axis of surface's top-left corner.</param>
        /// <param name="width">Width of the surface.</param>
        /// <param name="height">Height of the surface.</param>
        /// <param name="copyData">Indicates whether what is in the current surface should be copied to the new surface.</param>
        /// <returns>A new instance of surface compatible with the current.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            TemplateAttribute result = new TemplateAttribute(x, y, width, height);
            if (copyData)
            {
                for (int h = 0; h < height; h++)
                {
                    // Same offset arithmetic as the colour surface, but with 2 bytes per pixel.
                    // For Bounds starting at (10, 20) with width 100, x = 15 and y = 22, the first
                    // row starts at (2 * 100 + 5) * 2 = 410.
                    Array.Copy(this.bitmap, (((y - Bounds.Y1 + h) * this.categoryCount) + x - Bounds.X1) * 2, result.bitmap, h * width * 2, width * 2);
                }
            }
            return result;
        }

        /// <summary>
        /// Clear surface with specified RGBA values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // The colour is collapsed to its channel average. The supplied alpha is written
            // unchanged.
            byte luminosity = (byte)((r + g + b) / 3);
            for (int i = 0; i < this.bitmap.Length; i += 2)
            {
                bitmap[i] = luminosity;
                bitmap[i + 1] = a;
            }
        }

        /// <summary>
        /// Writes the surface data to a stream.
        /// </summary>
        /// <param name="mask">Stream to write the data to.</param>
        internal override void SortGroup(Stream mask)
        {
            mask.Write(this.bitmap, 0, categoryCount * filterPosition * 2);
        }

        internal override bool ShowNode(int width, int height)
        {
            // Same capacity test as the colour surface, at 2 bytes per pixel. For example, 10 x 10
            // needs 200 bytes.
            int total = width * height * 2;
            return total <= bitmap.Length;
        }

        /// <summary>
        /// Multiplies alpha channel with a specified value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i = i + 2)
            {
                // Scales each alpha by alpha / 256 with a +255 bias, so 255 keeps it at 255 and 0
                // clears it. For 255 * 255: (255 + 65025) >> 8 = 255. The grey bytes are left
                // alone.
                bitmap[i + 1] = (byte)((255 + (bitmap[i + 1] * alpha)) >> 8);
            }
        }
        #endregion

        #endregion
    }
}
