/*
 * Provides two in-memory 32-bit raster surfaces with alpha: one stores each pixel as four bytes in
 * a byte array, the other as one packed int. Each sizes its buffer and bounds at construction and
 * can be cleared or cropped into a new surface. Each can also be rebound to a caller's array and
 * have its pixel bytes reordered, flattening them onto white when InsertToolbox is set. The stream
 * writer and line reader shuffle bytes per pixel, so their output order depends on which reorder
 * step ran before them.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Surface with four bytes per pixel and rows packed back to back with no padding, so pixel
    /// (col,row) relative to Bounds starts at byte (row * Width + col) * 4.
    /// </summary>
    internal class TemplateHelper : PdfByteRenderingSurface
    {
        internal TemplateHelper(int width, int height) : this(0, 0, width, height)
        {
        }

        internal TemplateHelper()
        {
            UnregisterActivator(0, 0, 0, 0);
        }

        internal TemplateHelper(int x, int y, int width, int height)
        {
            UnregisterActivator(x, y, width, height);
        }

        internal override void UnregisterActivator(int x, int y, int width, int height)
        {
            // Allocates width*height*4 bytes; a zero-size call, as the parameterless constructor
            // makes, yields an empty array and zero-size bounds.
            hasAlphaChannel = true;
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void CloneView(int count)
        {
            variableID = new Activator[count];
            for (int i = 0; i < count; i++)
            {
                variableID[i] = new Activator(this);
            }
        }

        /// <summary>
        /// Rotates each pixel's bytes so the fourth byte moves to the front (R,G,B,A becomes
        /// A,R,G,B), then flattens every pixel onto white if InsertToolbox is set.
        /// </summary>
        public override void ConvertFromRgba()
        {
            byte alpha;

            for (int i = 0; i < bitmap.Length; i += 4)
            {
                alpha = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = alpha;
            }

            // The blend is c' = (alpha*c + (256-alpha)*255) >> 8, a fixed-point composite over
            // white; for alpha 128 and c 0 this gives 32640 >> 8 = 127. Opaque pixels are left
            // untouched and fully transparent ones become opaque white.
            if (InsertToolbox)
            {
                byte r, g, b;
                int tmp;
                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    alpha = bitmap[i];

                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        }
                        else
                        {
                            r = bitmap[i + 1];
                            g = bitmap[i + 2];
                            b = bitmap[i + 3];
                            tmp = (256 - alpha) * 255;

                            r = (byte)(((alpha * r) + tmp) >> 8);
                            g = (byte)(((alpha * g) + tmp) >> 8);
                            b = (byte)(((alpha * b) + tmp) >> 8);

                            bitmap[i] = 255;
                            bitmap[i + 1] = r;
                            bitmap[i + 2] = g;
                            bitmap[i + 3] = b;
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            TemplateHelper surface = new TemplateHelper(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // The source offset is measured from this surface's top-left bound, with its
                    // own Width as row stride. With Bounds starting at (10,20), Width 100 and a
                    // request at (15,25), row i starts at ((5+i)*100+5)*4. The requested rectangle
                    // must lie inside the bounds or Array.Copy throws.
                    Array.Copy(bitmap, (((y - Bounds.Y1) + i) * Width + (x - Bounds.X1)) * 4, surface.bitmap, i * width * 4, width * 4);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes r, g, b, a into byte positions 0..3 of each pixel as given, with no
            // reordering to match whichever layout the buffer currently holds.
            for (int i = 0; i < bitmap.Length; i+=4)
            {
                bitmap[i] = r;
                bitmap[i+1] = g;
                bitmap[i+2] = b;
                bitmap[i+3] = a;
            }
        }

        /// <summary>
        /// Writes the image row by row, one Write per row from a reused 4*Width buffer. Each
        /// pixel's first byte moves to the end (A,R,G,B becomes R,G,B,A), reversing the rotation in
        /// ConvertFromRgba.
        /// </summary>
        internal override void UnregisterMethod(Stream stream)
        {
            int index = 0;
            byte[] buffer = new byte[4 * Width];
            int i;
            for (int y = 0; y < Height; ++y)
            {
                index = 4 * y * Width;
                for (i = 0; i < Width; ++i)
                {
                    buffer[i * 4] = bitmap[index + 1];
                    buffer[i * 4 + 1] = bitmap[index + 2];
                    buffer[i * 4 + 2] = bitmap[index + 3];
                    buffer[i * 4 + 3] = bitmap[index];
                    index += 4;
                }
                stream.Write(buffer, 0, buffer.Length);
            }
        }

        internal override bool JoinToolbar(int width, int height)
        {
            // True when the current buffer has room for width*height four-byte pixels; a larger
            // buffer also passes.
            return width * height * 4 <= bitmap.Length;
        }

        internal override void UnregisterTemplate(object data)
        {
            // Takes the caller's array by reference; a non-byte[] argument throws
            // InvalidCastException, and Bounds is not changed to match the new array.
            bitmap = (byte[]) data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies one full row of Bounds.Width pixels, with y counted from the buffer's start.
            // count is not used, so buffer must have Bounds.Width*4 bytes free from offset.
            int countEx = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * countEx, buffer, offset, countEx);

            byte tmp;
            // Rotates each copied pixel left by one byte, the same reorder UnregisterMethod
            // applies.
            for (int i = offset; i < countEx + offset; i += 4)
            {
                tmp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = tmp;
            }
        }
    }

    /// <summary>
    /// Surface storing each pixel as one int; the constructor taking an array keeps that array as
    /// the buffer without copying it.
    /// </summary>
    internal class ConfigEditor : PdfIntRenderingSurface
    {
        internal ConfigEditor(int width, int height) : this(0, 0, width, height)
        {
        }

        internal ConfigEditor()
        {
            UnregisterActivator(0, 0, 0, 0);
        }

        internal ConfigEditor(int x, int y, int width, int height)
        {
            UnregisterActivator(x, y, width, height);
        }

        internal ConfigEditor(int[] data, int x, int y, int width, int height)
        {
            AllocateStream(data, x, y, width, height);
        }

        internal override void UnregisterActivator(int x, int y, int width, int height)
        {
            AllocateStream(null, x, y, width, height);
        }

        internal void AllocateStream(int[] data, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = data;
            // Only a null array causes allocation; a supplied array is used as is, even if its
            // length differs from width*height.
            if (data == null)
            {
                bitmap = new int[width * height];
            }
            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        /// <summary>
        /// Converts every packed ARGB int (alpha in the top byte) into the layout b&lt;&lt;24 |
        /// g&lt;&lt;16 | r&lt;&lt;8 | alpha. Blue values of 128 or more set the sign bit, which
        /// keeps the bit pattern because int arithmetic wraps in the default unchecked context.
        /// </summary>
        internal override void UncheckPage()
        {
            byte r, g, b, a;
            if (InsertToolbox)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)(bitmap[i] & 0xFF);
                    a = (byte)(bitmap[i] >> 24);

                    // Same fixed-point blend onto white as the byte surface: alpha 0 gives white,
                    // partial alpha mixes each channel, and the stored alpha becomes 255.
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            int tmp = 255;
                            b = (byte)tmp;
                            g = (byte)tmp;
                            r = (byte)tmp;
                        }
                        else
                        {
                            int tmp = (256 - a) * 255;
                            r = (byte)(((a * r) + tmp) >> 8);
                            g = (byte)(((a * g) + tmp) >> 8);
                            b = (byte)(((a * b) + tmp) >> 8);
                        }
                    }
                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + 255;
                }
            }
            else
            {
                // Without flattening, only the byte order changes and alpha moves to the low byte.
                for (int i = 0; i < bitmap.Length; i++)
                {
                    a = (byte)((bitmap[i] >> 24) & 0xFF);
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)(bitmap[i] & 0xFF);
                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + a;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ConfigEditor surface = new ConfigEditor(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bitmap, (y - Bounds.Y1 + i) * Width + (x - Bounds.X1), surface.bitmap, i * width, width);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs the color as ARGB (alpha high, blue low), the layout UncheckPage reads rather
            // than the one it writes.
            int color = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = color;
            }
        }

        internal override void UnregisterMethod(Stream stream)
        {
            // Writes pixels in chunks of at most 8192 ints through one 32 KB buffer; 20000 pixels
            // go out as 8192, 8192 and 3616. For the layout UncheckPage leaves, each pixel's bytes
            // come out as red, green, blue, alpha. An empty buffer writes nothing.
            int countEx = Math.Min(8192, bitmap.Length);
            int n = bitmap.Length;
            int index = 0;
            int j = 0;
            byte[] buffer = new byte[8192 * 4];
            while (n > 0)
            {
                j = 0;
                for (int i = 0; i < countEx; i++)
                {
                    buffer[j * 4] = (byte)((bitmap[index] >> 8) & 0xFF);
                    buffer[j * 4 + 1] = (byte)((bitmap[index] >> 16) & 0xFF);
                    buffer[j * 4 + 2] = (byte)((bitmap[index] >> 24) & 0xFF);
                    buffer[j * 4 + 3] = (byte)(bitmap[index] & 0xFF);
                    index++;
                    j++;
                }

                stream.Write(buffer, 0, j * 4);
                n -= countEx;
                countEx = Math.Min(8192, n);
            }
        }

        internal override bool JoinToolbar(int width, int height)
        {
            // Compares pixel counts directly, since each int holds a whole pixel.
            return width * height <= bitmap.Length;
        }

        internal override void UnregisterTemplate(object data)
        {
            // A non-int[] argument throws InvalidCastException, and Bounds is left as it was.
            bitmap = (int[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Row stride in bytes is Bounds.Width*4. Buffer.BlockCopy copies the ints' raw memory,
            // so the byte order inside each pixel follows the machine's endianness before the
            // rotation below.
            int countEx = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * countEx, buffer, offset, countEx);

            byte tmp;
            for (int i = offset; i < countEx + offset; i += 4)
            {
                tmp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = tmp;
            }
        }
    }
}
