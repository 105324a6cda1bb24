using System;
using System.ComponentModel;
using System.Linq;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Grayscale surface with two bytes per pixel: a gray value followed by its alpha.
    /// </summary>
    internal class PageHelper : PdfByteRenderingSurface
    {
        #region Constructors

        internal PageHelper(int width, int height)
            : this(0, 0, width, height)
        {
            // Set after the chained constructor, so only surfaces built from width and height
            // report an alpha channel.
            hasAlphaChannel = true;
        }

        internal PageHelper()
        {
            DetachActivator(0, 0, 0, 0);
        }

        internal PageHelper(int x, int y, int width, int height)
        {
            DetachActivator(x, y, width, height);
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Initialize attributes of class when it is used in constructor.
        /// </summary>
        /// <param name="x">Bounding box left coordinate.</param>
        /// <param name="y">Bounding box top coordinate.</param>
        /// <param name="width">Surface width.</param>
        /// <param name="height">Surface height.</param>
        internal override void DetachActivator(int x, int y, int width, int height)
        {
            // Two bytes per pixel, gray then alpha; a 0 by 0 surface gets an empty buffer.
            bitmap = new byte[width * height * 2];
            channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void UnregisterPackage(int size)
        {
            pathCache = new LineList[size];
            for (int i = 0; i < size; i++)
                pathCache[i] = new LineList(this);
        }

        /// <summary>
        ///     Sets the gray value of every pixel with a non-zero alpha from the given argb color.
        /// </summary>
        /// <param name="argb">Argb color value</param>
        public override void SetColorForOpaquePixels(int argb)
        {
            byte red = (byte)((argb >> 16) & 0xFF);
            byte green = (byte)((argb >> 8) & 0xFF);
            byte blue = (byte)(argb & 0xFF);
            // Plain average of the three channels, e.g. red 255, green 0, blue 0 gives gray 85.
            byte gray = (byte)((red + green + blue) / 3);
            for (int i = 0; i < Width * Height * 2; i = i + 2)
            {
                // Odd bytes hold alpha; pixels with zero alpha keep their gray value.
                if (bitmap[i + 1] != 0)
                    bitmap[i] = gray;
            }
        }

        internal override void FreeEmulator()
        {
        }

        /// <summary>
        ///     Create compatible surface copy
        /// </summary>
        /// <param name="x">New surface top left corner x coordinate.</param>
        /// <param name="y">New surface top left corner y coordinate.</param>
        /// <param name="width">New surface width.</param>
        /// <param name="height">New surface height.</param>
        /// <returns>Returns new surface instance.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var result = new PageHelper(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Source offset is the row and column of (x, y) relative to this surface's top
                    // left, times two bytes; the requested area must lie inside this surface.
                    Array.Copy(bitmap, (((y - Bounds.Y1) + i) * Width + (x - Bounds.X1)) * 2, result.bitmap, i * width * 2, width * 2);
                }
            }

            return result;
        }

        /// <summary>
        ///     Clear backing store with specified backgroung color.
        /// </summary>
        /// <param name="r">The red color component value. Should be byte.</param>
        /// <param name="g">The green color component value. Should be byte.</param>
        /// <param name="b">The blue color component value. Should be byte.</param>
        /// <param name="a">The aplha color component value. Should be byte.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Gray is the plain average of the three colour components; alpha is stored unchanged
            // beside it.
            byte value = (byte)((r + g + b) / 3);

            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = value;
                bitmap[i + 1] = a;
            }
        }

        internal override void OrderFunction(System.IO.Stream stream)
        {
            // Writes Width * Height * 2 bytes, the whole interleaved gray and alpha buffer.
            stream.Write(bitmap, 0, Width * Height * 2);
        }

        internal override bool ProcessDrive(int xMin, int yMin)
        {
            // True when a surface of the given size fits in the existing buffer at two bytes per
            // pixel.
            return xMin * yMin * 2 <= bitmap.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
                bitmap[i + 1] = (byte)(((255 + bitmap[i + 1] * alpha) >> 8));
        }
        #endregion
    }
}
