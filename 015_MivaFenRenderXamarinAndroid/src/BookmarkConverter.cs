/*
 * Holds a page region as a byte array with 4 bytes per pixel. After ConvertFromRgba has run, the
 * alpha byte comes first in each pixel. Allocate sizes the array and sets the bounds, and
 * rendering then fills the array. ConvertFromRgba reorders each pixel and, on subsample surfaces,
 * blends transparency onto white. WritePixels and ReadProcessedImageLine hand rows out with alpha
 * moved back to the end. CreateCompatibleSurface copies a sub-rectangle into a new surface of the
 * same kind, and SetStripBuffer lets a caller swap in another array as the pixel store.
 */
using System.ComponentModel;
using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Provide access to the pixel surface in the 32 bpp ARGB color format.
    /// ARGB, in byte-order.
    /// </summary>
    internal class BookmarkConverter : PdfByteRenderingSurface
    {
        internal BookmarkConverter(int width, int height)
            : this(0, 0, width, height) { }

        internal BookmarkConverter()
        {
            Allocate(0, 0, 0, 0);
        }

        internal BookmarkConverter(int x, int y, int width, int height)
        {
            Allocate(x, y, width, height);
        }

        /// <summary>
        /// The array holds width*height*4 bytes, and Bounds runs from (x, y) to (x+width,
        /// y+height). A zero size gives an empty array, which is what the parameterless constructor
        /// produces.
        /// </summary>
        internal override void Allocate(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.ArgbByte;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void AllocateStripsList(int count)
        {
            strips = new ReferenceStack[count];
            for (int i = 0; i < count; i++)
                strips[i] = new ReferenceStack(this);
        }

        public override void ConvertFromRgba()
        {
            byte r;
            // Moves the fourth byte of each pixel to the front and shifts the other three up, so
            // R,G,B,A becomes A,R,G,B.
            for (int p = 0; p < bitmap.Length; p += 4)
            {
                r = bitmap[p + 3];
                bitmap[p + 3] = bitmap[p + 2];
                bitmap[p + 2] = bitmap[p + 1];
                bitmap[p + 1] = bitmap[p];
                bitmap[p] = r;
            }

            // On subsample surfaces, every partly transparent pixel is blended over white and made
            // opaque. Pixels with alpha 255 are left unchanged.
            if (IsSubsample)
            {
                byte g, b, a;
                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    a = bitmap[i];
                    if (a < 255)
                    {
                        // A fully transparent pixel becomes opaque white in all four bytes.
                        if (a == 0)
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        else
                        {
                            g = bitmap[i + 1];
                            b = bitmap[i + 2];
                            r = bitmap[i + 3];
                            // Each color byte becomes (a*c + (256-a)*255) >> 8. For a = 128 and c
                            // = 0 this is 32640 >> 8 = 127, a mid gray.
                            var cb = (256 - a) * 255;
                            g = (byte)(((a * g) + cb) >> 8);
                            b = (byte)(((a * b) + cb) >> 8);
                            r = (byte)(((a * r) + cb) >> 8);

                            bitmap[i] = 255;
                            bitmap[i + 1] = g;
                            bitmap[i + 2] = b;
                            bitmap[i + 3] = r;
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            BookmarkConverter surf = new BookmarkConverter(x, y, width, height);
            if (copyData)
            {
                // Copies one row at a time, taking width*4 bytes from the source offset ((y - Y1 +
                // h)*Width + (x - X1))*4. With Bounds at (10, 20), Width 100, x = 15 and y = 22,
                // the first row starts at byte 820. The rectangle must lie inside Bounds or
                // Array.Copy throws.
                for (int h = 0; h < height; h++)
                    Array.Copy(bitmap, ((y - Bounds.Y1 + h) * Width + (x - Bounds.X1)) * 4, surf.bitmap, h * width * 4, width * 4);
            }
            return surf;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (int p = 0; p < bitmap.Length; p += 4)
            {
                bitmap[p] = r;
                bitmap[p + 1] = g;
                bitmap[p + 2] = b;
                bitmap[p + 3] = a;
            }
        }

        /// <summary>
        /// Writes the surface row by row through one reused buffer of 4*Width bytes. Each pixel's
        /// bytes are emitted in the order 1, 2, 3, 0, which turns the A,R,G,B layout back into
        /// R,G,B,A.
        /// </summary>
        internal override void WritePixels(System.IO.Stream stream)
        {
            int bmpPos = 0;
            byte[] buffer = new byte[4 * Width];
            int fastWidth;
            for (int y = 0; y < Height; y++)
            {
                bmpPos = 4 * y * Width;

                for (fastWidth = 0; fastWidth < Width; fastWidth++)
                {
                    buffer[4 * fastWidth] = this.bitmap[bmpPos + 1];//r
                    buffer[4 * fastWidth + 1] = this.bitmap[bmpPos + 2];//g
                    buffer[4 * fastWidth + 2] = this.bitmap[bmpPos + 3];//b
                    buffer[4 * fastWidth + 3] = this.bitmap[bmpPos];//a
                    bmpPos += 4;
                }

                stream.Write(buffer, 0, buffer.Length);
            }
        }

        internal override bool ArePreAllocatedBuffersValid(int length, int widthPerStrip)
        {
            // True when a strip region of length*widthPerStrip pixels, at 4 bytes each, fits in
            // the current array.
            return length * widthPerStrip * 4 <= bitmap.Length;
        }

        internal override void SetStripBuffer(object buffer)
        {
            // The cast throws InvalidCastException unless the buffer is a byte array. The array
            // itself becomes the pixel store, not a copy of it.
            bitmap = (byte[])buffer;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies exactly one row of Bounds.Width*4 bytes from row y into buffer at offset. It
            // then rotates each pixel left by one byte, so A,R,G,B leaves as R,G,B,A.
            int numBytesPerLine = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * numBytesPerLine, buffer, offset, numBytesPerLine);
            byte blue;
            for (int p = offset; p < numBytesPerLine + offset; p += 4)
            {
                blue = buffer[p];
                buffer[p] = buffer[p + 1];
                buffer[p + 1] = buffer[p + 2];
                buffer[p + 2] = buffer[p + 3];
                buffer[p + 3] = blue;
            }
        }
    }
}
