/*
 * Stores gray with alpha as strips: each row is a byte array with two bytes per pixel, gray first
 * and alpha second. Fill, recolor, copy and alpha-scaling methods walk the rows and step by
 * pixelSize. CleanMemory creates VectorDictionary helpers bound to this surface. ActionSet reads
 * this layout as a blit source and doubles pixel offsets to match it.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Represents gray scale with alpha rendering surface.
    /// </summary>
    #region PdfGray8WithAlphaStripRenderingSurface
    internal class MenuProvider : PdfStripRenderingSurface<byte>
    {
        #region constructor
        internal MenuProvider(int width, int height) : this(0, 0, width, height)
        {
        }
        #endregion constructor


        #region constructor
        internal MenuProvider() : this(0, 0, 0, 0)
        {
        }
        #endregion constructor


        #region constructor
        /// <summary>
        /// Passing null rows makes the last constructor allocate them through CopyToolbar.
        /// </summary>
        internal MenuProvider(int x, int y, int width, int height) : this(null, x, y, width, height)
        {
        }
        #endregion constructor

        #region MenuProvider(byte[][] collection, int x, int y, int width, int height)
        /// <summary>
        /// Initializes a new instance of <see cref="MenuProvider"/> class with pixels organized using specified array of byte arrays.
        /// </summary>
        /// <param name="collection">An array of byte arrays holding the pixel rows, or <b>null</b> to allocate them.</param>
        /// <param name="x">The initial X coordinate of of the rendering surface.</param>
        /// <param name="y">The initial Y coordinate of the rendering surface.</param>
        /// <param name="width">The width of the rendering surface.</param>
        /// <param name="height">The height of the rendering surface.</param>
        #region MenuProvider
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal MenuProvider(byte[][] collection, int x, int y, int width, int height) : base(collection, x, y, width, height)
        {
            this.type = PdfRenderingSurfaceType.Gray8;
            this.pixelSize = 2; // 8 bits gray + 8 bits alpha
            #region check
            // Only a null collection triggers allocation; supplied row arrays are used as given.
            if (collection == null)
                this.CopyToolbar(x, y, width, height);
            #endregion
            this.hasAlphaChannel = true;
            this.channelCount = 1;
        }
        #endregion MenuProvider

        #endregion constructor


        #region [. CleanMemory .]
        /// <summary>
        /// Creates one VectorDictionary per cache slot, each bound to this surface. A count of zero
        /// leaves an empty array.
        /// </summary>
        internal override void CleanMemory(int cacheCount)
        {
            this.captionSet = new VectorDictionary[cacheCount];

            for (int i = 0; i < cacheCount; ++i)
                this.captionSet[i] = new VectorDictionary(this);
        }
        #endregion


        #region [. CopyToolbar .]
        internal override void CopyToolbar(int x, int y, int width, int height)
        {
            // Sizing is left entirely to the base strip surface.
            base.CopyToolbar(x, y, width, height);
        }
        #endregion [. CopyToolbar .]

        #region Clear(int r, int g, int b, int a)
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // average the color components to a gray value
            byte gray = (byte)((r + g + b) / 3);
            // Every pixel gets the same gray and alpha. For example, r=255, g=0, b=0, a=255 gives
            // gray 85 with alpha 255.
            foreach (byte[] bytes in this.Bitmap)
            {
                for (int i = 0; i < bytes.Length; i += pixelSize)
                {
                    bytes[i] = gray;
                    bytes[i + 1] = a;
                }
            }
        }
        #endregion

        /// <summary>
        /// Replaces the gray byte of each pixel whose alpha is nonzero with the mean of argb's RGB.
        /// The alpha byte of argb is ignored, and pixel alphas are left unchanged.
        /// </summary>
        public override void SetColorForOpaquePixels(int argb)
        {
            byte r, g, b, gray;

            r = (byte)((argb >> 16) & 0xFF);
            g = (byte)((argb >> 8) & 0xFF);
            b = (byte)(argb & 0xFF);
            gray = (byte)((r + g + b) / 3);

            // The outer loop repeats the whole-surface pass categoryMap * firstCaption times. Each
            // pass writes the same gray, so the result equals a single pass.
            for (int i = 0; i < categoryMap * firstCaption * 2; i += 2)
            {
                foreach (byte[] bytes in this.Bitmap)
                {
                    for (int j = 0; j < bytes.Length; j += pixelSize)
                    {
                        //do not override transparent pixels
                        if (bytes[j + 1] != 0)
                        {
                            bytes[j] = gray;
                        }
                    }
                }
            }
        }

        internal override void DetachNode()
        {
            return;
        }


        /// <summary>
        /// Only row count and the length of the first row are checked, so the surface needs at
        /// least one row. For example, 10 rows of 200 bytes fit any w up to 100 with h up to 10.
        /// </summary>
        internal override bool DisableGroup(int w, int h)
        {
            byte[][] rows = this.Bitmap;
            return rows.Length >= h && rows[0].Length >= w * pixelSize;
        }


        #region CreateCompatibleSurface()
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            MenuProvider surface = new MenuProvider(x, y, width, height);
            if (copyData)
            {
                byte[][] source = this.Bitmap, destination = surface.Bitmap;
                for (int i = 0; i < height; ++i)
                    Array.Copy(source[y - this.Bounds.Y1 + i], (x - this.Bounds.X1) * 2, destination[i], 0, width * 2);
            }

            return surface;
        }
        #endregion CreateCompatibleSurface()


        #region AdjustAlpha(byte alpha)
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (byte[] bytes in this.Bitmap)
            {
                for (int i = 0; i < bytes.Length; i += 2)
                    bytes[i + 1] = (byte)((255 + bytes[i + 1] * alpha) >> 8);
            }
        }
        #endregion AdjustAlpha(byte alpha)

    }
    #endregion
}
