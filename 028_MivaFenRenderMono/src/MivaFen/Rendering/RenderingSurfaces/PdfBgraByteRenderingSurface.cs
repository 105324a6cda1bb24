using System;
using System.IO;
using System.ComponentModel;
using MivaFen.Render.Mono;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a 32bit per pixel surface, with 4 channels (Blue, Green, Red, Alpha) of 8 bits per pixel.
    /// </summary>
    public class PdfBgraByteRenderingSurface : PdfByteRenderingSurface
    {
        /// <summary>
        /// Constructs a new instance of PdfBgraByteRenderingSurface class.
        /// </summary>
        public PdfBgraByteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Constructs a new instance of PdfBgraByteRenderingSurface class.
        /// </summary>
        public PdfBgraByteRenderingSurface()
        {
            // Starts as an empty surface at the origin: a zero-length bitmap and zero-sized bounds
            // until it is resized.
            ResolveActivity(0, 0, 0, 0);
        }

        /// <summary>
        /// Constructs a new instance of PdfBgraByteRenderingSurface class.
        /// </summary>
        internal PdfBgraByteRenderingSurface(int x, int y, int width, int height)
        {
            ResolveActivity(x, y, width, height);
        }

        /// <summary>
        /// Allocates a new buffer every time, so a resize discards earlier pixel data. Bounds run
        /// from (x, y) to (x + width, y + height); for example (10, 20, 4, 2) gives a 32-byte
        /// bitmap and bounds 10..14 by 20..22.
        /// </summary>
        internal override void ResolveActivity(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;

            // Four bytes per pixel stored row by row with no padding, so a row starts at row *
            // width * 4.
            bitmap = new byte[width * height * 4];

            channelCount = 4;

            type = PdfRenderingSurfaceType.BgraByte;

            Bounds = new Core.BoundingBox(x, y, x + width, y + height);
        }

        internal override void CloneTextFile(int count)
        {
            // Each entry is built with a reference to this surface, and the array is replaced
            // rather than grown.
            lastCaption = new AddinSet[count];
            for (int lastIndex = 0; lastIndex < count; lastIndex++)
            {
                lastCaption[lastIndex] = new AddinSet(this);
            }
        }

        /// <summary>
        /// Sets the color (in opaque native format) for all opaque pixels on surface.
        /// </summary>
        /// <param name="argb">The color to set in native PDF format.</param>
        public override void SetColorForOpaquePixelsInNativeFormat(int argb)
        {
            // Low byte of argb goes first, so the three bytes land as blue, green, red in this
            // layout; alpha is left unchanged.
            byte[] pixelColor = new byte[] { (byte)(argb >> 0 & 0xFF), (byte)(argb >> 8 & 0xFF), (byte)(argb >> 16 & 0xFF) };

            // Only pixels with nonzero alpha are recoloured; fully transparent pixels keep their
            // colour bytes.
            for (int pixel = 0; pixel < Width * Height * 4; pixel += 4)
            {
                //0 - blue
                //1 - green
                //2 - red
                //3 - alpha

                //if pixel is opaque
                if (bitmap[pixel + 3] != 0)
                {
                    Buffer.BlockCopy(pixelColor, 0, bitmap, pixel, 3);
                }
            }
        }

        /// <summary>
        /// Convert image data in surface data to data with specified format.
        /// </summary>
        public override void ConvertFromBgra()
        {
            // When the flag is off the data is left exactly as it is, including any transparency.
            if (!NavigateLine)
            {
                return;
            }

            byte b;
            byte g;
            byte r;
            byte a;

            int topX;
            // Blends every pixel onto white and leaves it opaque, in the same blue-green-red
            // order.
            for (int pixel = 0; pixel < bitmap.Length; pixel += 4)
            {
                a = bitmap[pixel + 3];
                if (a < 255)
                {
                    if (a == 0)
                    {
                        // A fully transparent pixel becomes opaque white, whatever colour it held
                        // before.
                        bitmap[pixel] = bitmap[pixel + 1] = bitmap[pixel + 2] = 0xFF;
                        bitmap[pixel + 3] = 255;
                    }
                    else
                    {
                        b = bitmap[pixel];
                        g = bitmap[pixel + 1];
                        r = bitmap[pixel + 2];

                        // Blend onto white: (a * c + (256 - a) * 255) >> 8. For example a = 128
                        // and c = 0 gives (0 + 32640) >> 8 = 127. The result never exceeds 255, so
                        // the byte cast cannot wrap.
                        topX = (256 - a) * 255;
                        r = (byte)((a * r + topX) >> 8);
                        g = (byte)((a * g + topX) >> 8);
                        b = (byte)((a * b + topX) >> 8);

                        bitmap[pixel] = b;
                        bitmap[pixel + 1] = g;
                        bitmap[pixel + 2] = r;
                        bitmap[pixel + 3] = 255;
                    }
                }
            }
        }

        public override void ConvertFromRgba()
        {
            byte b;
            byte g;
            byte r;
            byte a;

            int topX;
            // Data arrives red-green-blue-alpha; every branch ends with bytes 0 and 2 swapped into
            // blue-green-red order.
            if (NavigateLine)
            {
                for (int pixel = 0; pixel < bitmap.Length; pixel += 4)
                {
                    a = bitmap[pixel + 3];

                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            bitmap[pixel] = bitmap[pixel + 1] = bitmap[pixel + 2] = 0xFF;
                            bitmap[pixel + 3] = 255;
                        }
                        else
                        {
                            // Channels are read in red, green, blue order, and lines 164-166 write
                            // them back swapped.
                            r = bitmap[pixel];
                            g = bitmap[pixel + 1];
                            b = bitmap[pixel + 2];

                            topX = (256 - a) * 255;
                            r = (byte)((a * r + topX) >> 8);
                            g = (byte)((a * g + topX) >> 8);
                            b = (byte)((a * b + topX) >> 8);

                            bitmap[pixel] = b;
                            bitmap[pixel + 1] = g;
                            bitmap[pixel + 2] = r;
                            bitmap[pixel + 3] = 255;
                        }
                    }
                    else
                    {
                        // Opaque pixels only need red and blue exchanged; alpha stays at 255.
                        b = bitmap[pixel];
                        bitmap[pixel] = bitmap[pixel + 2];
                        bitmap[pixel + 2] = b;
                    }
                }
            }
            else
            {
                // Without the flag, transparency is kept and only the channel order is swapped.
                for (int pixel = 0; pixel < bitmap.Length; pixel += 4)
                {
                    b = bitmap[pixel];
                    bitmap[pixel] = bitmap[pixel + 2];
                    bitmap[pixel + 2] = b;
                }
            }
        }

        /// <summary>
        /// Creates a copy of this bitmap from provided source rectangle.
        /// </summary>
        /// <param name="x">The x coordinate of the rectangle.</param>
        /// <param name="y">The y coordinate of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        /// <param name="copyData">If you want to include copy of image data to newly created surface.</param>
        /// <returns>The PdfRenderingSurface which contains copied data.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The new surface keeps the absolute coordinates it was given, so later offsets are
            // measured against its own Bounds.
            PdfBgraByteRenderingSurface surface = new PdfBgraByteRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // The source offset is relative to this surface's origin: the row is (y - Y1 +
                    // i) and the column is (x - X1), counted in 4-byte pixels. The rectangle must
                    // lie inside these bounds, or Array.Copy throws.
                    Array.Copy(bitmap, (((y - Bounds.Y1) + i) * Width + (x - Bounds.X1)) * 4, surface.bitmap, i * width * 4, width * 4);
                }
            }

            return surface;
        }

        /// <summary>
        //Clears the drawing surface (using provided color).
        /// </summary>
        /// <param name="r">Red channel value.</param>
        /// <param name="g">Green channel value.</param>
        /// <param name="b">Blue channel value.</param>
        /// <param name="a">Additional channel value. 0 - transparent, 255 - opaque.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes r, g, b in the first three bytes, in that order, even though this layout is
            // blue-green-red.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        /// <summary>
        /// Stores the content of raster buffer to stream (with current format).
        /// </summary>
        /// <param name="stream">The destination stream.</param>
        internal override void UncheckGroup(Stream stream)
        {
            int index = 0;
            // One reusable row buffer, so stream writes go row by row instead of as one
            // whole-bitmap copy.
            byte[] array = new byte[4 * Width];

            for (int i = 0; i < Height; i++)
            {
                index = 4 * i * Width;

                for (int j = 0; j < Width; j++)
                {
                    // Swaps blue and red, so the stream receives red-green-blue-alpha.
                    array[4 * j] = bitmap[index + 2];
                    array[4 * j + 1] = bitmap[index + 1];
                    array[4 * j + 2] = bitmap[index];
                    array[4 * j + 3] = bitmap[index + 3];

                    index += 4;
                }

                stream.Write(array, 0, array.Length);
            }
        }

        /// <summary>
        /// Converts the content of surface to soft mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            // The mask has the same position and size as the surface, with one byte per pixel.
            PdfGray8RenderingSurface surface = new PdfGray8RenderingSurface(X, Y, Width, Height);

            if (luminosity)
            {
                for (int b = 0; b < surface.Bitmap.Length; b++)
                {
                    // An unweighted average of the three colour bytes; the order does not matter
                    // here. The sum is at most 765, so the division keeps it within a byte.
                    surface.Bitmap[b] = (byte)((bitmap[4 * b] + bitmap[(4 * b) + 1] + bitmap[(4 * b) + 2]) / 3);
                }
            }
            else
            {
                for (int b = 0; b < surface.Bitmap.Length; b++)
                {
                    // Without luminosity, the mask is the alpha channel itself.
                    surface.Bitmap[b] = bitmap[(4 * b) + 3];
                }
            }

            return surface;
        }

        internal override bool FindPlugin(int width, int height)
        {
            // True when the current buffer already has room for the requested size, so it can be
            // reused without reallocating.
            return width * height * 4 <= bitmap.Length;
        }

        internal override void DisableDevice(object result)
        {
            // Replaces the buffer wholesale; the cast throws if the object is not a byte array.
            // Bounds are not updated here.
            bitmap = (byte[])result;
        }

        /// <summary>
        /// Reads the processed line of image data (moved to "original" position according to system coordinates, like adding zeroes at the start of line).
        /// </summary>
        /// <param name="y">The y coordinate of the line (in original system coordinates).</param>
        /// <param name="buffer">The destination buffer, should match original image width.</param>
        /// <param name="offset">The destination buffer offset.</param>
        /// <param name="count">Count of bytes in one line (same as Surface width).</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Only Bounds.Width is used; count is ignored, and the copy assumes the buffer has
            // lineSize bytes free after offset.
            int lineSize = Bounds.Width * 4; // Should match count.
            Buffer.BlockCopy(Bitmap, y * lineSize, buffer, offset, lineSize);
            for (int i = offset; i < lineSize + offset; i += 4)
            {
                //rgba in little endian for web.
                byte r = buffer[i + 2];
                // Swaps bytes 0 and 2, so a blue-green-red row is returned as
                // red-green-blue-alpha.
                buffer[i + 2] = buffer[i];
                buffer[i] = r;
            }
        }
    }
}
