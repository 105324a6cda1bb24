/*
 * Keeps a whole image in one flat byte array, four bytes per pixel, with rows of categoryMap
 * pixels and firstCaption rows. CopyToolbar sets the size and bounds. ConvertFromRgba rotates RGBA
 * data into A, R, G, B order and can flatten translucent pixels onto white. PrintOptions and
 * ReadProcessedImageLine rotate that order back to RGBA as they emit rows. CleanMemory creates the
 * TeltanexSite helpers that draw into this surface, and OrderDevice lets a caller swap in a
 * different pixel array.
 */
using System;
using System.ComponentModel;
using System.Linq;

using MivaFen.Core.Exceptions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Represents rendering surface if pixels are packed in 32 bits as ARGB
    /// </summary>
    #region [. class AssemblySettings : PdfByteRenderingSurface .]
    internal class AssemblySettings : PdfByteRenderingSurface
    {
        #region AssemblySettings(int width, int height)
        /// <summary>
        /// Places the surface at origin (0, 0).
        /// </summary>
        internal AssemblySettings(int width, int height) : this(0, 0, width, height)
        {
        }
        #endregion


        #region [. constructor .]
        /// <summary>
        /// Produces an empty surface with a zero-length array, on which DisableGroup holds only
        /// when w * h is 0.
        /// </summary>
        internal AssemblySettings() : this(0, 0, 0, 0)
        {
        }
        #endregion [. constructor .]


        #region [. constructor .]
        internal AssemblySettings(int x, int y, int width, int height)
        {
            this.CopyToolbar(x, y, width, height);
        }
        #endregion [. constructor .]


        #region [. CopyToolbar .]
        /// <summary>
        /// Replaces any earlier array, discarding its pixels. For example, 100 by 50 allocates
        /// 20000 bytes. Bounds runs from (x, y) to (x + width, y + height).
        /// </summary>
        internal override void CopyToolbar(int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            this.categoryMap = width;
            this.firstCaption = height;
            this.bitmap = new byte[width * height * 4];
            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.ArgbByte;
            this.Bounds = new BoundingBox(x, y, x + this.categoryMap, y + this.firstCaption);
        }
        #endregion [. CopyToolbar .]


        #region [. CleanMemory .]
        /// <summary>
        /// Builds one TeltanexSite per cache slot, each bound to this surface; a count of zero
        /// leaves an empty array.
        /// </summary>
        internal override void CleanMemory(int cacheCount)
        {
            // Replaces the whole helper array, so earlier helpers are no longer referenced by this
            // surface.
            this.captionSet = new TeltanexSite[cacheCount];

            for (int i = 0; i < cacheCount; ++i)
                this.captionSet[i] = new TeltanexSite(this);
        }
        #endregion


        #region ConvertFromRgba()
        /// <summary>
        /// Converts RGBA pixels to ARGB
        /// </summary>
        /// <remarks>
        /// This method is used internally by PDF rendering library.
        /// </remarks>
        public override void ConvertFromRgba()
        {
            // Each 4-byte group is rotated right by one. For example, R,G,B,A = 10,20,30,40
            // becomes 40,10,20,30.
            byte temp;
            // RGBA -> ARGB
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                temp = this.bitmap[i + 3];
                this.bitmap[i + 3] = this.bitmap[i + 2];
                this.bitmap[i + 2] = this.bitmap[i + 1];
                this.bitmap[i + 1] = this.bitmap[i];
                this.bitmap[i] = temp;
            }

            #region alpha is on, blend translucent pixels with white
            // When ReplaceDockingPane is set, every pixel with alpha below 255 is composited over
            // white and made opaque. Fully transparent pixels become white outright.
            if (this.ReplaceDockingPane)
            {
                byte red, green, blue;
                int alpha, opacity;
                for (int i = 0; i < this.bitmap.Length; i += 4)
                {
                    alpha = this.bitmap[i];
                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            this.bitmap[i + 3] = this.bitmap[i + 2] = this.bitmap[i + 1] = this.bitmap[i] = 255;
                            continue;
                        }

                        blue = this.bitmap[i + 1];
                        green = this.bitmap[i + 2];
                        red = this.bitmap[i + 3];
                        // This is white's share scaled by 256, so the shift by 8 divides by 256.
                        // For example, alpha=128 and blue=0 gives 32640 >> 8 = 127. The sum never
                        // exceeds 256*255, so every result fits in a byte.
                        opacity = (256 - alpha) * 255;

                        blue = (byte)((alpha * blue + opacity) >> 8);
                        green = (byte)((alpha * green + opacity) >> 8);
                        red = (byte)((alpha * red + opacity) >> 8);

                        // The blended pixel is stored fully opaque, with its channels back in A,
                        // B, G, R index order, matching how they were read.
                        this.bitmap[i] = 255;
                        this.bitmap[i + 1] = blue;
                        this.bitmap[i + 2] = green;
                        this.bitmap[i + 3] = red;
                    }
                }
            }
            #endregion
        }
        #endregion ConvertFromRgba()


        #region CreateCompatibleSurface()
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The requested rectangle must lie inside this surface. The source offset is computed
            // per row in pixels and then multiplied by 4. For example, with categoryMap 100 and
            // Bounds at the origin, x=10 and y=5 start at byte (5*100+10)*4 = 2040.
            AssemblySettings surface = new AssemblySettings(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; ++i)
                    Array.Copy(this.bitmap, (((y - this.Bounds.Y1 + i) * this.categoryMap) + (x - this.Bounds.X1)) * 4, surface.bitmap, i * width * 4, width * 4);
            }
            return surface;
        }
        #endregion CreateCompatibleSurface()


        #region Clear()
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Every pixel receives the same four bytes, in the order r, g, b, a.
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                this.bitmap[i] = r;
                this.bitmap[i + 1] = g;
                this.bitmap[i + 2] = b;
                this.bitmap[i + 3] = a;
            }
        }
        #endregion Clear()


        #region PrintOptions(Stream stream)
        /// <summary>
        /// Writes firstCaption rows, one stream Write each, reusing a single row buffer of 4 *
        /// categoryMap bytes.
        /// </summary>
        internal override void PrintOptions(System.IO.Stream stream)
        {
            int index = 0;
            byte[] pixel = new byte[4 * this.categoryMap];
            // convert from ARGB to RGBA and write to the stream
            for (int i = 0; i < this.firstCaption; ++i)
            {
                index = 4 * i * this.categoryMap;
                for (int j = 0; j < this.categoryMap; ++j)
                {
                    // The alpha byte at index moves to the last slot, and R, G, B shift down by
                    // one.
                    pixel[4 * j] = this.bitmap[index + 1];
                    pixel[4 * j + 1] = this.bitmap[index + 2];
                    pixel[4 * j + 2] = this.bitmap[index + 3];
                    pixel[4 * j + 3] = this.bitmap[index];
                    index += 4;
                }
                stream.Write(pixel, 0, pixel.Length);
            }
        }
        #endregion PrintOptions(Stream stream)


        /// <summary>
        /// Reports whether the existing array can hold w by h pixels without reallocating. For
        /// example, 20000 bytes fits 50 by 100 but not 101 by 50, which needs 20200 bytes.
        /// </summary>
        internal override bool DisableGroup(int w, int h)
        {
            return (w * h * 4) <= this.bitmap.Length;
        }


        /// <summary>
        /// The object must be a byte array, or the cast throws InvalidCastException. Width, height
        /// and Bounds are left as they were.
        /// </summary>
        internal override void OrderDevice(object objVector)
        {
            this.bitmap = (byte[])objVector;
        }

        /// <summary>
        /// Reads the pixels of one line into specified buffer, reordered from ARGB to RGBA.
        /// </summary>
        /// <param name="y">The line from which to read pixels.</param>
        /// <param name="buffer">An array of byte values where pixels will be read into. An array must contain at least 4 times <code>Width</code> number of values.</param>
        /// <param name="offset">The index in the buffer where read pixels should begin.</param>
        /// <param name="count">Not used; a whole line is always read.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // The row start is y times the row byte count, counted from the first row of the array
            // rather than from Bounds.Y1.
            int cReadCount = this.Bounds.Width * 4;

            System.Buffer.BlockCopy(this.Bitmap, y * cReadCount, buffer, offset, cReadCount);

            #region convert argb to rgba
            byte temp;
            // Rotates each 4-byte group left by one, the inverse of the rotation in
            // ConvertFromRgba.
            for (int i = offset; i < cReadCount + offset; i += 4)
            {
                //ARGB -> RGBA
                temp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = temp;
            }
            #endregion
        }
    }
    #endregion
}
