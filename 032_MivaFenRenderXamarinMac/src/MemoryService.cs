/*
 * Implements a rendering surface that stores each pixel as four consecutive bytes in one byte
 * array, row after row. Every constructor goes through TestStub, which allocates a zeroed buffer
 * and sets Bounds. Later methods index the array through Width and Bounds, so the buffer must
 * match those bounds unless AllocateReference replaces it. ConvertFromRgba moves each pixel's last
 * byte to the front and can then flatten translucent pixels onto white. ToggleForm and
 * ReadProcessedImageLine move the first byte back to the end as pixels leave the surface.
 */
using System;
using System.IO;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// A rendering surface that stores its pixels as 4-byte values in a byte array.
	/// </summary>
    internal class MemoryService : PdfByteRenderingSurface
    {
        #region Constructors 

        internal MemoryService(int width, int height)
            : 
            this(0, 0, width, height)
        {
        }

        internal MemoryService()
        {
            // Gives a zero-sized surface with an empty buffer; AllocateReference can later attach
            // a real one.
            TestStub(0, 0, 0, 0);
        }

        internal MemoryService(int x, int y, int width, int height)
        {
            TestStub(x, y, width, height);
        }

        #endregion

        internal override void TestStub(int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            // Buffer size is width*height*4, so a 10x5 surface gets 200 bytes, all zero.
            this.bitmap = new byte[width * height * 4];
            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.ArgbByte;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void ListDatabase(int i)
        {
            // Creates i TemplateStack entries, each bound to this surface.
            this.parentManager = new TemplateStack[i];

            for (int j = 0; j < i; j++)
            {
                parentManager[j] = new TemplateStack(this);
            }
        }

        /// <summary>
        /// Converts the ARGB image.
        /// </summary>
        public override void ConvertFromRgba()
        {
            byte rawX;
            // Rotates each pixel right by one byte: the bytes [p0,p1,p2,p3] become [p3,p0,p1,p2],
            // so the former last byte becomes alpha at index 0.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                rawX = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = rawX;
            }

            // After the rotation, alpha is at index 0, which the blend below relies on.
            if (this.EnableMemory)
            {
                byte b, g, r, a;
                int ac;

                for (int j = 0; j < bitmap.Length; j += 4)
                {
                    a = bitmap[j];

                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            // Fully transparent pixels become opaque white.
                            bitmap[j] = bitmap[j + 1] = bitmap[j + 2] = 255; bitmap[j + 3] = 255;
                        }
                        else
                        {
                            b = bitmap[j + 1];
                            g = bitmap[j + 2];
                            r = bitmap[j + 3];

                            // Blends against white: for a=128 and a channel of 100,
                            // ac=128*255=32640, so (12800+32640)>>8 gives 177.
                            ac = (256 - a) * 255;

                            b = (byte)((a * b + ac) >> 8);
                            g = (byte)((a * g + ac) >> 8);
                            r = (byte)((a * r + ac) >> 8);

                            bitmap[j] = 255;
                            bitmap[j + 1] = b;
                            bitmap[j + 2] = g;
                            bitmap[j + 3] = r;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a compatible surface for blending, masking or similar usages.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            MemoryService ei = new MemoryService(x, y, width, height);

            if (copyData)
            {
                for (int k = 0; k < height; k++)
                {
                    // Source offset for row k is ((y-Y1+k)*Width+(x-X1))*4; with X1=Y1=0,
                    // Width=10, x=2, y=3, row 0 starts at byte 128. Array.Copy throws if the
                    // requested region runs past this buffer.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + k) * Width + (x - Bounds.X1)) * 4, ei.bitmap, k * width * 4, width * 4);
                }
            }

            return ei;
        }

        /// <summary>
        /// Clears the surface with specified color.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                // Writes the bytes in the given order with no reordering, unlike ConvertFromRgba.
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        /// <summary>
        /// Writes the surface's pixels to the stream row by row, reordering each pixel's bytes.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        internal override void ToggleForm(Stream stream)
        {
            int stride = 0;
            // One row buffer is reused for every row, so each Write sends exactly Width*4 bytes.
            byte[] buf = new byte[4 * Width];

            for (int i = 0; i < Height; i++)
            {
                stride = 4 * i * Width;
                for (int j = 0; j < Width; j++)
                {
                    // Moves byte 0 of each pixel to the end, the reverse of the rotation in
                    // ConvertFromRgba.
                    buf[4 * j] = bitmap[stride + 1];
                    buf[4 * j + 1] = bitmap[stride + 2];
                    buf[4 * j + 2] = bitmap[stride + 3];
                    buf[4 * j + 3] = bitmap[stride + 0];
                    stride+=4;
                }

                stream.Write(buf, 0, buf.Length);
            }
        }

        /// <summary>
        /// Checks whether the surface's buffer can hold a surface of the specified size.
        /// </summary>
        /// <param name="width">The width of the external surface.</param>
        /// <param name="height">The height of the external surface.</param>
        internal override bool AllocateResource(int width, int height)
        {
            // A 10x10 surface needs 400 bytes, so this is true only if the buffer holds at least
            // that many.
            return width * height * 4 <= bitmap.Length;
        }

        /// <summary>
        /// Defines the external surface to borrow a bitmaps.
        /// </summary>
        internal override void AllocateReference(object buffer)
        {
            // Keeps the caller's array itself, so later writes go straight into it; Bounds are not
            // changed, and a non-byte[] buffer throws InvalidCastException.
            this.bitmap = (byte[])buffer;
        }

        /// <summary>
        /// Reads the processed image line from a current surface.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int rowLength = Bounds.Width * 4;

            // Copies one full row, Bounds.Width*4 bytes, starting at row y.
            Buffer.BlockCopy(Bitmap, y * rowLength, buffer, offset, rowLength);

            byte temp;
            for (int i = offset; i < offset + rowLength; i += 4)
            {
                // Rotates each copied pixel left, so [p0,p1,p2,p3] becomes [p1,p2,p3,p0].
                temp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = temp;
            }
        }
    }
}
