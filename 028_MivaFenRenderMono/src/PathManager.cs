using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Byte surface with four bytes per pixel, alpha first in ARGB order.
    /// </summary>
    internal class PathManager : PdfByteRenderingSurface
    {
        #region Constructors

        internal PathManager(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal PathManager()
        {
            DetachActivator(0, 0, 0, 0);
        }

        internal PathManager(int x, int y, int width, int height)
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
            hasAlphaChannel = true;
            // Four bytes per pixel; a 0 by 0 surface gets an empty buffer.
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void UnregisterPackage(int size)
        {
            pathCache = new PluginManager[size];
            for (int i = 0; i < size; i++)
                pathCache[i] = new PluginManager(this);
        }

        /// <summary>
        ///     Converts the rendering surface from RGBA format to ARGB format.
        /// </summary>
        public override void ConvertFromRgba()
        {
            byte temp;
            // Rotates each pixel right by one byte, so R G B A becomes A R G B.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                temp = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = temp;
            }

            // Must run after the rotation because it reads alpha from byte 0.
            if (SearchView)
            {
                int n;
                byte a, g, b, alpha;

                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    alpha = bitmap[i];
                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            // Fully transparent pixels become opaque white.
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        }
                        else
                        {
                            g = bitmap[i + 1];
                            b = bitmap[i + 2];
                            a = bitmap[i + 3];
                            // Blends each channel over white: with alpha 128 and channel 0, (0 +
                            // 128 * 255) >> 8 = 127.
                            n = ((256 - alpha)*255);

                            g = (byte) ((alpha*g + n) >> 8);
                            b = (byte) ((alpha*b + n) >> 8);
                            a = (byte) ((alpha*a + n) >> 8);

                            // After blending the pixel is stored as opaque.
                            bitmap[i] = 255;
                            bitmap[i + 1] = g;
                            bitmap[i + 2] = b;
                            bitmap[i + 3] = a;
                        }
                    }
                }
            }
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
            var result = new PathManager(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Source offset is the row and column of (x, y) relative to this surface's top
                    // left, times four bytes; the requested area must lie inside this surface.
                    System.Array.Copy(bitmap, (((y - Bounds.Y1) + i) * Width + (x - Bounds.X1)) * 4, result.bitmap, i * width * 4, width * 4);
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
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        /// <summary>
        /// Writes row by row, rotating each pixel from A R G B to R G B A.
        /// </summary>
        internal override void OrderFunction(System.IO.Stream stream)
        {
            int I = 0;
            // One row's worth of output, reused for every row.
            byte[] buffer = new byte[4 * Width];
            int x;
            for (int y = 0; y < Height; y++)
            {
                I = 4 * y * Width;
                for (x = 0; x < Width; x++)
                {
                    buffer[4 * x] = bitmap[I + 1];
                    buffer[4 * x + 1] = bitmap[I + 2];
                    buffer[4 * x + 2] = bitmap[I + 3];
                    buffer[4 * x + 3] = bitmap[I];

                    I = I + 4;
                }

                stream.Write(buffer, 0, buffer.Length);
            }
        }

        internal override bool ProcessDrive(int xMin, int yMin)
        {
            // True when a surface of the given size fits in the existing buffer at four bytes per
            // pixel.
            return xMin * yMin * 4 <= bitmap.Length;
        }

        internal override void QuoteMethod(object bitmap)
        {
            // Takes the array itself without copying; the caller must pass a byte[] of matching
            // size.
            this.bitmap = (byte[])bitmap;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Always copies a full row of Bounds.Width pixels; count is not used.
            int length = Bounds.Width*4;
            System.Buffer.BlockCopy(Bitmap, y*length, buffer, offset, length);

            byte temp;
            for (int i = offset; i < length + offset; i += 4)
            {
                // Rotates each copied pixel left by one byte, so A R G B becomes R G B A.
                temp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = temp;
            }
        }
        #endregion
    }
}
