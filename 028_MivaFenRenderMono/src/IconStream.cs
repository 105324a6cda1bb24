/*
 * Backs a rendering surface with one int per pixel, typed BgraInt with four channels. Clear packs
 * alpha into bits 24–31 and the three colour bytes below it. Every constructor goes through
 * CloneGroup, which either wraps a caller's array or allocates width*height ints and sets Bounds.
 * CheckEditor repacks every pixel in place, reversing its byte order and optionally flattening
 * transparency onto white. OrderFunction and ReadProcessedImageLine write pixels out as bytes in
 * their own byte orders, and CreateCompatibleSurface cuts out a sub-rectangle.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class IconStream : PdfIntRenderingSurface
    {
        #region Constructors

        internal IconStream(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal IconStream()
        {
            DetachActivator(0, 0, 0, 0);
        }

        internal IconStream(int x, int y, int width, int height)
        {
            DetachActivator(x, y, width, height);
        }

        /// <summary>
        /// The given array becomes the backing store itself; no copy is made.
        /// </summary>
        internal IconStream(int[] bitmap, int x, int y, int width, int height)
        {
            CloneGroup(bitmap, x, y, width, height);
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
            // Passing null makes CloneGroup allocate a fresh zeroed array.
            CloneGroup(null, x, y, width, height);
        }

        /// <summary>
        /// A non-null bitmap is kept as is, with no check against width*height. Bounds always spans
        /// x to x+width and y to y+height.
        /// </summary>
        internal void CloneGroup(int[] bitmap, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            this.bitmap = bitmap;
            if (bitmap == null)
            {
                this.bitmap = new int[width * height];
            }
            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void CheckEditor()
        {
            byte temp;
            byte g, b, a, alpha;
            // Blends each pixel over white, then writes it back with its bytes reversed and the
            // low byte set to 255.
            if (SearchView)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    a = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)(bitmap[i] & 0xFF);
                    // Here a holds bits 16–23, g bits 8–15, b bits 0–7, and alpha bits 24–31.
                    alpha = (byte)(bitmap[i] >> 24);

                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            b = g = a = 255;
                        }
                        else
                        {
                            // Example with alpha 128: ah = 128*255 = 32640. A channel of 0 becomes
                            // 32640>>8 = 127, and a channel of 255 becomes (32640+32640)>>8 = 255.
                            int ah = ((256 - alpha) * 255);
                            a = (byte)((alpha * a + ah) >> 8);
                            g = (byte)((alpha * g + ah) >> 8);
                            b = (byte)((alpha * b + ah) >> 8);
                        }
                    }

                    // Shifting into bit 24 can set the sign bit. Default unchecked int arithmetic
                    // lets this wrap rather than throw.
                    bitmap[i] = (b << 24) + (g << 16) + (a << 8) + 255;
                }
            }
            else
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    // Without blending, only the byte order changes: the top byte moves to the
                    // bottom and the other three bytes are reversed.
                    temp = (byte)((bitmap[i] >> 24) & 0xFF);
                    a    = (byte)((bitmap[i] >> 16) & 0xFF);
                    g    = (byte)((bitmap[i] >> 8) & 0xFF);
                    b    = (byte)(bitmap[i] & 0xFF);

                    bitmap[i] = (b << 24) + (g << 16) + (a << 8) + temp;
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
            var result = new IconStream(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Source row index is (y - Bounds.Y1 + i) times the surface Width, plus (x -
                    // Bounds.X1). For bounds starting at (10,10), width 100 and x=y=20, row 0
                    // starts at index 10*100+10 = 1010.
                    Array.Copy(bitmap, (((y - Bounds.Y1) + i) * Width + (x - Bounds.X1)), result.bitmap, i * width, width);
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
            // Every pixel receives this same packed value.
            int value = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = value;
            }
        }

        internal override void OrderFunction(System.IO.Stream stream)
        {
            // Writes in chunks of at most 8192 pixels. For example, 10000 pixels give one chunk of
            // 8192, then one of 1808. An empty bitmap writes nothing.
            int count = Math.Min(8192, bitmap.Length);
            int length = bitmap.Length;
            int b = 0;
            int L = 0;
            byte[] buffer = new byte[8192 * 4];
            while (length > 0)
            {
                L = 0;
                for (int i = 0; i < count; i++)
                {
                    // Each pixel is written as bits 8–15, 16–23, 24–31, then 0–7.
                    buffer[4 * L] = (byte)((bitmap[b] >> 8) & 0xFF);
                    buffer[4 * L + 1] = (byte)((bitmap[b] >> 16) & 0xFF);
                    buffer[4 * L + 2] = (byte)((bitmap[b] >> 24) & 0xFF);
                    buffer[4 * L + 3] = (byte)(bitmap[b] & 0xFF);
                    b++;
                    L++;
                }

                stream.Write(buffer, 0, L * 4);
                length -= count;
                count = Math.Min(8192, length);
            }
        }

        internal override bool ProcessDrive(int xMin, int yMin)
        {
            // True when an area of xMin by yMin pixels fits in the current array.
            return xMin * yMin <= bitmap.Length;
        }

        internal override void QuoteMethod(object bitmap)
        {
            // Replaces the backing array without resizing or checking Bounds.
            this.bitmap = (int[])bitmap;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int length = Bounds.Width*4;
            // Copies row y as Bounds.Width*4 raw bytes, then rotates each 4-byte group left by one
            // byte.
            System.Buffer.BlockCopy(Bitmap, y*length, buffer, offset, length);

            byte temp;
            for (int i = offset; i < length + offset; i += 4)
            {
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
