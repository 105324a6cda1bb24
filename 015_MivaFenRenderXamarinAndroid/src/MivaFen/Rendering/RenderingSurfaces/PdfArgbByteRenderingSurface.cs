/*
 * Implements a rendering surface over a byte array holding four bytes per pixel. ConvertFromRgba,
 * which the base class's AttachDatabase calls, reorders each pixel from R,G,B,A to A,R,G,B and,
 * when SplitTeltanex is set, flattens partial transparency onto white. SortContext and
 * ReadProcessedImageLine move byte 0 of each pixel back to the end as pixels leave the surface.
 * Bounds place the array in page coordinates, and CreateCompatibleSurface uses them to cut out
 * sub-regions.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Rendering.RenderingSurfaces
{
    internal class PdfArgbByteRenderingSurface : PdfByteRenderingSurface
    {
        internal PdfArgbByteRenderingSurface(int bitmapWidth, int bitmapHeight) : this(0, 0, bitmapWidth, bitmapHeight)
        {
        }

        internal PdfArgbByteRenderingSurface()
        {
            OpenReference(0, 0, 0, 0);
        }

        internal PdfArgbByteRenderingSurface(int x, int y, int width, int height)
        {
            OpenReference(x, y, width, height);
        }

        internal override void OpenReference(int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            // Four bytes per pixel with no row padding: a 100 by 50 surface gets 20000 bytes, and
            // a 0 by 0 surface gets an empty array.
            this.bitmap = new Byte[width * height * 4];

            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.ArgbByte;

            this.Bounds = new Core.BoundingBox(x, y, x + width, y + height);
        }

        internal override void ExtractMethod(int count)
        {
            this.activeCancel = new WriteBuffer[count];
            for (int i = 0; i < count; ++i)
            {
                this.activeCancel[i] = new WriteBuffer(this);
            }
        }

        public override void ConvertFromRgba()
        {
            byte temp;
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                // Rotates one pixel: the byte at index 3 moves to index 0 and the others shift up,
                // so R,G,B,A becomes A,R,G,B.
                temp = this.bitmap[i + 3];
                this.bitmap[i + 3] = this.bitmap[i + 2];
                this.bitmap[i + 2] = this.bitmap[i + 1];
                this.bitmap[i + 1] = this.bitmap[i];
                this.bitmap[i] = temp;
            }

            if (this.SplitTeltanex)
            {
                byte a;
                byte r, g, b;
                int backComponent;

                for (int i = 0; i < this.bitmap.Length; i += 4)
                {
                    a = this.bitmap[i];
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            this.bitmap[i] = this.bitmap[i + 1] = this.bitmap[i + 2] = (byte)(this.bitmap[i + 3] = 255);
                        }
                        else
                        {
                            r = this.bitmap[i + 1];
                            g = this.bitmap[i + 2];
                            b = this.bitmap[i + 3];

                            // Blends with white using c' = (a*c + (256 - a)*255) >> 8. For a = 128
                            // and c = 200 that is (25600 + 32640) >> 8 = 227, and c = 255 stays
                            // 255. Fully opaque pixels skip this block.
                            backComponent = (256 - a) * 255;
                            r = (byte)((a * r + backComponent) >> 8);
                            g = (byte)((a * g + backComponent) >> 8);
                            b = (byte)((a * b + backComponent) >> 8);

                            this.bitmap[i] = 255;
                            this.bitmap[i + 1] = r;
                            this.bitmap[i + 2] = g;
                            this.bitmap[i + 3] = b;
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfArgbByteRenderingSurface compatibleSurface = new PdfArgbByteRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Offsets are in pixels times four. With source bounds starting at (10, 20),
                    // Width 100 and a region at (15, 22), row 0 starts at byte ((22 - 20) * 100 +
                    // 5) * 4 = 820. The region must lie inside the source bounds, or Array.Copy
                    // throws.
                    Array.Copy(this.bitmap,
                                ((y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1)) * 4,
                                compatibleSurface.bitmap,
                                 i * width * 4,
                                 width * 4);
                }
            }

            return compatibleSurface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                this.bitmap[i] = r;
                this.bitmap[i + 1] = g;
                this.bitmap[i + 2] = b;
                this.bitmap[i + 3] = a;
            }
        }

        internal override void SortContext(Stream stream)
        {
            int offset = 0;
            // One row-sized buffer is reused, so the stream receives Height rows of Width * 4
            // bytes each, with byte 0 of every pixel moved to the end.
            byte[] newBitmap = new byte[4 * this.Width];

            int j;
            for (int i = 0; i < this.Height; i++)
            {
                offset = 4 * i * this.Width;
                j = 0;

                while (j < this.Width)
                {
                    newBitmap[4 * j] = this.bitmap[offset + 1];
                    newBitmap[4 * j + 1] = this.bitmap[offset + 2];
                    newBitmap[4 * j + 2] = this.bitmap[offset + 3];
                    newBitmap[4 * j + 3] = this.bitmap[offset];

                    offset += 4;
                    j++;
                }
                stream.Write(newBitmap, 0, newBitmap.Length);
            }
        }

        internal override bool SearchView(int width, int height)
        {
            // Returns true when a width by height image fits in the current array; the array is
            // not resized either way.
            return width * height * 4 <= this.bitmap.Length;
        }

        internal override void AttachAspect(Object context)
        {
            // Swaps in the caller's array as the pixel store. Anything other than a byte array
            // throws InvalidCastException, and Bounds stay as they were.
            this.bitmap = (byte[])context;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Here y is a row index into the array, not a page coordinate. Each call copies one
            // full row of Bounds.Width * 4 bytes, then rotates each pixel so the byte at index 0
            // ends up at index 3.
            int i2 = this.Bounds.Width * 4;
            Buffer.BlockCopy(this.Bitmap, y * i2, buffer, offset, i2);

            byte temp;
            for (int i = offset; i < i2 + offset; i +=4)
            {
                temp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = temp;
            }
        }
    }
}
