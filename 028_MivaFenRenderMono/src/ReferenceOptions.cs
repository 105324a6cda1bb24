/*
 * Implements a surface holding one packed int per pixel, filled as ARGB (alpha in the top byte) by
 * Clear. QuoteMenuItem either adopts a caller's array or allocates width * height ints and sets
 * bounds. UnregisterAddin repacks every pixel so blue is in the top byte and alpha in the low
 * byte, optionally flattening onto white, and InsertTemplate and ReadProcessedImageLine turn
 * pixels in that repacked layout into R, G, B, A bytes.
 */
using System;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.IO;
using System.ComponentModel;

namespace MivaFen.Render.Mono
{
    internal class ReferenceOptions : PdfIntRenderingSurface
    {
        internal ReferenceOptions(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal ReferenceOptions()
        {
            UncheckDatabase(0, 0, 0, 0);
        }

        internal ReferenceOptions(int x, int y, int width, int height)
        {
            UncheckDatabase(x, y, width, height);
        }

        internal ReferenceOptions(int[] data, int x, int y, int width, int height)
        {
            QuoteMenuItem(data, x, y, width, height);
        }

        internal override void UncheckDatabase(int x, int y, int width, int height)
        {
            QuoteMenuItem(null, x, y, width, height);
        }

        internal void QuoteMenuItem(int[] data, int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            // A supplied array is used as is, not copied, so later writes here change the caller's
            // array; its length is not checked against width * height.
            this.bitmap = data;

            if (data == null)
            {
                this.bitmap = new int[width * height];
            }

            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.BgraInt;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }


        internal override void UnregisterAddin()
        {
            byte red;
            byte green;
            byte blue;
            byte alpha;
            if (AttachActivator)
            {
                //Compose pixels over a white background and convert argb to bgra.
                for (int i = 0; i < bitmap.Length; i++)
                {
                    red = (byte)(bitmap[i] >> 16 & 0xff);
                    green = (byte)(bitmap[i] >> 8 & 0xff);
                    blue = (byte)(bitmap[i] & 0xff);
                    // No mask needed here: the byte cast keeps only the low eight bits of the
                    // shifted value.
                    alpha = (byte)(bitmap[i] >> 24);
                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            // Fully transparent pixels become pure white.
                            blue = green = red = 255;
                        }
                        else
                        {
                            int bgFactor = (256 - alpha) * 255;
                            // Blends over white: with alpha 128 and red 0, bgFactor is 128 * 255 =
                            // 32640 and red becomes 32640 >> 8 = 127.
                            red = (byte)((alpha * red + bgFactor) >> 8);
                            green = (byte)((alpha * green + bgFactor) >> 8);
                            blue = (byte)((alpha * blue + bgFactor) >> 8);
                        }


                    }
                    // Composited output is opaque, packed as blue, green, red, alpha from high
                    // byte to low.
                    bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + 255;
                }
            }
            else
            {
                //Convert argb to bgra.
                for (int i = 0; i < bitmap.Length; i++)
                {
                    alpha = (byte)(bitmap[i] >> 24 & 0xff);
                    red = (byte)(bitmap[i] >> 16 & 0xff);
                    green = (byte)(bitmap[i] >> 8 & 0xff);
                    blue = (byte)(bitmap[i] & 0xff);
                    // Same repacking without compositing; the original alpha is kept in the low
                    // byte.
                    bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + alpha;

                }
            }
        }


        /// <summary> 
        /// Creates a rendering surface compatible with the given rendering surface and copies the target area data into it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new ReferenceOptions(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Offsets count ints, not bytes, because each pixel is one int.
                    Array.Copy(this.bitmap, (y - this.Bounds.Y1 + i) * this.Width + (x - this.Bounds.X1), surface.bitmap, i * width, width);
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
            var argb = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = argb;
            }
        }

        internal override void InsertTemplate(Stream stream)
        {
            // Pixels are converted in batches of at most 8192, matching the 32768-byte scratch
            // buffer at four bytes per pixel; an empty bitmap writes nothing.
            int length = Math.Min(8192, bitmap.Length);
            int remaining = bitmap.Length;
            int index = 0;
            int j;
            byte[] temp = new byte[32768];//8192 * 4      

            while (remaining > 0)
            {
                j = 0;
                for (int i = 0; i < length; i++)
                {
                    // Takes bits 8, 16, 24 and then 0, which for a pixel packed as
                    // blue-green-red-alpha gives R, G, B, A.
                    temp[4 * j] = (byte)((bitmap[index] >> 8) & 0xff);
                    temp[4 * j + 1] = (byte)((bitmap[index] >> 16) & 0xff);
                    temp[4 * j + 2] = (byte)((bitmap[index] >> 24) & 0xff);
                    temp[4 * j + 3] = (byte)(bitmap[index] & 0xff);
                    index++;
                    j++;
                }
                stream.Write(temp, 0, j * 4);
                remaining -= length;
                // The final batch shrinks to the remainder; 10000 pixels give batches of 8192 and
                // 1808.
                length = Math.Min(8192, remaining);
            }
        }

        internal override bool IncreasePartition(int width, int height)
        {
            return width * height <= bitmap.Length;
        }

        internal override void SavePartition(object data)
        {
            // Replaces the buffer with the given object; anything other than an int array throws
            // InvalidCastException.
            bitmap = (int[])data;
        }

        /// <summary>   
        /// Reads a partial data from the rendering surface in rendering surface format.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            var rowLength = Bounds.Width * 4;

            // Copies the raw bytes of row y, counted from the buffer's first row, in the
            // platform's in-memory int layout.
            System.Buffer.BlockCopy(Bitmap, y * rowLength, buffer, offset, rowLength);

            for (var i = offset; i < rowLength + offset; i += 4)
            {
                // Rotates each four bytes left by one; on a little-endian machine a
                // blue-green-red-alpha int is stored as A, R, G, B, so this yields R, G, B, A.
                var b = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = b;
            }
        }
    }
}
