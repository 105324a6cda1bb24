/*
 * Stores a surface as one flat byte array with four bytes per pixel, Width pixels to a row, placed
 * by Bounds. Every constructor ends in OrderPartition, which allocates the array. EditForm builds
 * TreeNodeLoader transfer objects that write into it. ConvertFromRgba turns R,G,B,A bytes into the
 * A,R,G,B order that DisconnectControl and ReadProcessedImageLine read, and those two turn pixels
 * back into R,G,B,A as they copy them out.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Argb8 Rendering surface.
    /// </summary>
    internal class DialogProvider : PdfByteRenderingSurface
    {
        internal DialogProvider(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal DialogProvider()
        {
            OrderPartition(0, 0, 0, 0);
        }

        internal DialogProvider(int x, int y, int width, int height)
        {
            OrderPartition(x, y, width, height);
        }

        /// <summary>
        /// Replaces the pixel array with a new zeroed one, so earlier contents are lost; a zero
        /// width or height gives an empty array. Bounds runs from (x, y) to (x + width, y +
        /// height).
        /// </summary>
        internal override void OrderPartition(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        /// <summary>
        /// Creates count transfer objects that each write into this surface, replacing any earlier
        /// set.
        /// </summary>
        internal override void EditForm(int count)
        {
            addressInstance = new TreeNodeLoader[count];
            for (int index = 0; index < count; index++)
            {
                addressInstance[index] = new TreeNodeLoader(this);
            }
        }

        public override void ConvertFromRgba()
        {
            byte temp;
            // Rotates each pixel's bytes one place right, so R,G,B,A becomes A,R,G,B.
            for (int index = 0; index < bitmap.Length; index += 4)
            {
                temp = bitmap[index + 3];
                bitmap[index + 3] = bitmap[index + 2];
                bitmap[index + 2] = bitmap[index + 1];
                bitmap[index + 1] = bitmap[index];
                bitmap[index] = temp;
            }
            // When NavigateTemplate is set, every pixel that is not opaque is blended onto white
            // and made opaque.
            if (NavigateTemplate)
            {
                byte red, green, blue, alpha;
                int background;
                for (int index = 0; index < bitmap.Length; index += 4)
                {
                    alpha = bitmap[index];

                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            // A fully transparent pixel becomes opaque white.
                            bitmap[index] = bitmap[index + 1] = bitmap[index + 2] = bitmap[index + 3] = 255;
                        }
                        else
                        {
                            red = bitmap[index + 1];
                            green = bitmap[index + 2];
                            blue = bitmap[index + 3];
                            // Blends toward 255 with weights alpha and 256 - alpha, then shifts
                            // right by 8. For alpha 128 and a channel of 0, (0 + 128 * 255) >> 8
                            // gives 127.
                            background = (256 - alpha) * 255;
                            red = (byte)((alpha * red + background) >> 8);
                            green = (byte)((alpha * green + background) >> 8);
                            blue = (byte)((alpha * blue + background) >> 8);

                            bitmap[index] = 255;
                            bitmap[index + 1] = red;
                            bitmap[index + 2] = green;
                            bitmap[index + 3] = blue;
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            DialogProvider surface = new DialogProvider(x, y, width, height);
            if (copyData)
            {
                for (int row = 0; row < height; row++)
                {
                    // Copies width * 4 bytes per row, starting at the source position measured
                    // from Bounds. The requested rectangle must lie inside Bounds, or the indices
                    // fall outside the array.
                    Array.Copy(bitmap, (((y - Bounds.Y1 + row) * Width) + (x - Bounds.X1)) * 4, surface.bitmap, row * width * 4, width * 4);
                }
            }
            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes r, g, b and a into bytes 0 to 3 of each pixel, in that order.
            for (int index = 0; index < bitmap.Length; index += 4)
            {
                bitmap[index] = r;
                bitmap[index + 1] = g;
                bitmap[index + 2] = b;
                bitmap[index + 3] = a;
            }
        }

        internal override void DisconnectControl(Stream stream)
        {
            int offset = 0;
            // One row buffer is reused for every row, so the stream receives Height writes of 4 *
            // Width bytes each.
            byte[] line = new byte[4 * Width];

            for (int y = 0; y < Height; y++)
            {
                offset = y * 4 * Width;
                for (int x = 0; x < Width; x++)
                {
                    // Reorders the stored A,R,G,B bytes into R,G,B,A.
                    line[4 * x] = bitmap[offset + 1];
                    line[(4 * x) + 1] = bitmap[offset + 2];
                    line[(4 * x) + 2] = bitmap[offset + 3];
                    line[(4 * x) + 3] = bitmap[offset];
                    offset += 4;
                }
                stream.Write(line, 0, line.Length);
            }
        }

        internal override bool AttachWindow(int width, int height)
        {
            // Reports whether the current array can already hold width * height pixels, so that a
            // smaller image can reuse it.
            return ((width * height) * 4) <= bitmap.Length;
        }

        internal override void RemoveQueue(object data)
        {
            // Adopts the given array as the pixel store without changing Bounds. data must be a
            // byte array, or the cast throws.
            bitmap = (byte[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int lineLength = Bounds.Width * 4;
            // Row y is counted from the start of the array, not from Bounds.Y1, and one full row
            // of Bounds.Width pixels is copied.
            Buffer.BlockCopy(Bitmap, y * lineLength, buffer, offset, lineLength);
            byte temp;
            // Rotates each copied pixel left, from A,R,G,B to R,G,B,A. Only the caller's buffer
            // changes.
            for (int index = offset; index < lineLength + offset; index += 4)
            {
                temp = buffer[index];
                buffer[index] = buffer[index + 1];
                buffer[index + 1] = buffer[index + 2];
                buffer[index + 2] = buffer[index + 3];
                buffer[index + 3] = temp;
            }
        }
    }
}
