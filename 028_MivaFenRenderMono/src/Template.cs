/*
 * Implements a four-byte-per-pixel surface typed ArgbByte, allocated by UncheckDatabase with width
 * * height * 4 bytes. ConvertFromRgba rotates each pixel from R, G, B, A order into A, R, G, B
 * and, when AttachActivator is set, flattens translucent pixels onto white. InsertTemplate and
 * ReadProcessedImageLine rotate the other way, emitting R, G, B, A bytes from the A-first buffer,
 * while the crop, size-check and buffer swap methods work on the raw bytes.
 */
using System;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Render.Mono
{
    internal class Template : PdfByteRenderingSurface
    {
        internal Template(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal Template()
        {
            UncheckDatabase(0, 0, 0, 0);
        }

        internal Template(int x, int y, int width, int height)
        {
            UncheckDatabase(x, y, width, height);
        }

        internal override void UncheckDatabase(int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            this.bitmap = new byte[width * height * 4];
            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.ArgbByte;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void OrderClient(int count)
        {
            // Builds count DialogStream instances bound to this surface and keeps them in
            // lockInstance, replacing any earlier array.
            lockInstance = new DialogStream[count];
            for (int i = 0; i < count; i++)
                lockInstance[i] = new DialogStream(this);
        }

        public override void ConvertFromRgba()
        {
            byte b;
            //Move the alpha channel to the first position.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                // Rotates the four bytes right by one: R, G, B, A becomes A, R, G, B.
                b = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = b;
            }

            //Replace alpha.
            if (AttachActivator)
            {
                byte g;
                byte r;
                byte a;
                int bgFactor;

                //We have alpha channel - perform alpha composition.
                //Disassemble and reassemble pixels.
                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    a = bitmap[i];

                    // Fully opaque pixels are left untouched.
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            // Fully transparent pixels become opaque white.
                            bitmap[i] = 255;
                            bitmap[i + 1] = 255;
                            bitmap[i + 2] = 255;
                            bitmap[i + 3] = 255;
                        }
                        else
                        {
                            r = bitmap[i + 1];
                            g = bitmap[i + 2];
                            b = bitmap[i + 3];

                            // Same white blend as elsewhere: alpha 64 and red 200 give bgFactor
                            // 192 * 255 = 48960 and red (12800 + 48960) >> 8 = 241.
                            bgFactor = (256 - a) * 255;

                            r = (byte)((a * r + bgFactor) >> 8);
                            g = (byte)((a * g + bgFactor) >> 8);
                            b = (byte)((a * b + bgFactor) >> 8);

                            // Composited pixels are marked fully opaque.
                            bitmap[i] = 255;
                            bitmap[i + 1] = r;
                            bitmap[i + 2] = g;
                            bitmap[i + 3] = b;
                        }
                    }
                }
            }
        }

        /// <summary> 
        /// Creates a rendering surface compatible with the given rendering surface and copies the target area data into it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new Template(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Byte offsets are pixel offsets times four, with the row and column taken
                    // relative to this surface's origin.
                    Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1)) * 4, surface.bitmap, i * width * 4, width * 4);
                }
            }
            return surface;
        }

        /// <summary> 
        /// Clears the rendering surface and initializes it with the specified RGBA color.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                // Bytes are written in the argument order r, g, b, a, with no rotation into the
                // A-first layout.
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        internal override void InsertTemplate(Stream stream)
        {
            int index = 0;
            int row = 0;

            // One row of output is staged at a time; with zero Height nothing is written.
            byte[] temp = new byte[4 * Width];
            int j;

            for (; row < Height; row++)
            {
                index = 4 * row * Width;
                j = 0;

                for (; j < Width; j++)
                {
                    // Moves the leading byte to the end, so an A, R, G, B pixel is written as R,
                    // G, B, A.
                    temp[4 * j] = bitmap[index + 1];
                    temp[4 * j + 1] = bitmap[index + 2];
                    temp[4 * j + 2] = bitmap[index + 3];
                    temp[4 * j + 3] = bitmap[index];
                    index += 4;
                }

                stream.Write(temp, 0, temp.Length);
            }
        }

        internal override bool IncreasePartition(int width, int height)
        {
            // True when the current buffer is big enough for a width by height image.
            return width * height * 4 <= bitmap.Length;
        }

        internal override void SavePartition(object data)
        {
            // Replaces the buffer; a value that is not a byte array throws InvalidCastException.
            bitmap = (byte[])data;
        }

        /// <summary>   
        /// Reads a partial data from the rendering surface in rendering surface format.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            var rowLength = Bounds.Width * 4;

            // Copies row y, counted from the buffer's first row, then rotates each pixel from A,
            // R, G, B to R, G, B, A in place inside the caller's buffer.
            System.Buffer.BlockCopy(Bitmap, y * rowLength, buffer, offset, rowLength);

            for (var i = offset; i < rowLength + offset; i += 4)
            {
                var b = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = b;
            }
        }

    }
}
