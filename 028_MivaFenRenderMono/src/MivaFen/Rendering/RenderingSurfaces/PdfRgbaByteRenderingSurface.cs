using System;
using System.IO;
using System.ComponentModel;
using MivaFen.Render.Mono;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a 32bit per pixel (RGBA) surface, with 4 channels (Red, Green, Blue, Alpha) of 8 bits per pixel.
    /// </summary>
    public class PdfRgbaByteRenderingSurface : PdfByteRenderingSurface
    {
        /// <summary>
        /// Constructs a new instance of PdfRgbaByteRenderingSurface class.
        /// </summary>
        public PdfRgbaByteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Constructs a new instance of PdfRgbaByteRenderingSurface class.
        /// </summary>
        public PdfRgbaByteRenderingSurface()
        {
            // Starts with an empty zero-by-zero bitmap.
            ResolveActivity(0, 0, 0, 0);
        }

        /// <summary>
        /// Constructs a new instance of PdfRgbaByteRenderingSurface class.
        /// </summary>
        internal PdfRgbaByteRenderingSurface(int x, int y, int width, int height)
        {
            ResolveActivity(x, y, width, height);
        }

        internal override void ResolveActivity(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;

            // Four bytes per pixel in red-green-blue-alpha order; the old buffer is discarded.
            bitmap = new byte[width * height * 4];

            channelCount = 4;

            type = PdfRenderingSurfaceType.RgbaByte;

            Bounds = new Core.BoundingBox(x, y, x + width, y + height);
        }

        internal override void CloneTextFile(int count)
        {
            // Replaces the whole array; each entry refers to this surface.
            lastCaption = new AddinSet[count];
            for (int lastIndex = 0; lastIndex < count; lastIndex++)
            {
                lastCaption[lastIndex] = new AddinSet(this);
            }
        }

        public override void ConvertFromRgba()
        {
            // When the flag is off, the data is already in this surface's order and is left
            // untouched.
            if (!NavigateLine)
            {
                return;
            }

            byte r;
            byte g;
            byte b;
            byte a;

            int topX;

            for (int pixel = 0; pixel < bitmap.Length; pixel += 4)
            {
                a = bitmap[pixel + 3];

                if (a < 255)
                {
                    if (a == 0)
                    {
                        // A fully transparent pixel becomes opaque white.
                        bitmap[pixel] = bitmap[pixel + 1] = bitmap[pixel + 2] = 0xFF;
                        bitmap[pixel + 3] = 255;
                    }
                    else
                    {
                        r = bitmap[pixel];
                        g = bitmap[pixel + 1];
                        b = bitmap[pixel + 2];

                        // Blends onto white, for example a = 255/2 rounding: a = 128 and c = 255
                        // gives (32640 + 32640) >> 8 = 255.
                        topX = (256 - a) * 255;
                        r = (byte)((a * r + topX) >> 8);
                        g = (byte)((a * g + topX) >> 8);
                        b = (byte)((a * b + topX) >> 8);

                        bitmap[pixel] = r;
                        bitmap[pixel + 1] = g;
                        bitmap[pixel + 2] = b;
                        bitmap[pixel + 3] = 255;
                    }
                }
            }
        }

        /// <summary>
        /// Flips this surface data vertically (useful for Flate filter data flip).
        /// </summary>
        public override void FlipVertical()
        {
            // An odd middle row is left in place. Each pair of rows is swapped through a single
            // row buffer.
            int half = this.Height / 2;
            int lineSize = Width * 4;
            byte[] copyLine = new byte[lineSize];
            for (int i = 0; i < half; i++)
            {
                Buffer.BlockCopy(bitmap, i * lineSize, copyLine, 0, lineSize);
                // The bottom row is copied over the top row after the top row was saved, so
                // neither row is lost.
                Buffer.BlockCopy(bitmap, (Height - i - 1) * lineSize, bitmap, i * lineSize, lineSize);
                Buffer.BlockCopy(copyLine, 0, bitmap, (Height - i - 1) * lineSize, lineSize);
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
            PdfRgbaByteRenderingSurface surface = new PdfRgbaByteRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Row offset (y - Y1 + i) * Width plus column (x - X1), times 4 bytes. The
                    // rectangle has to fit inside these bounds.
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
            // Writes the buffer as it is, since it is already in red-green-blue-alpha order. Only
            // Width * Height * 4 bytes go out, even if the buffer is larger.
            stream.Write(bitmap, 0, Width * Height * 4);
        }

        /// <summary>
        /// Adjusts the alpha channel of the surface to have specified alpha.
        /// </summary>
        /// <param name="alpha">The alpha value.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                // Scales alpha by alpha/256, rounding up by 255/256. For example 255 and 128 give
                // (255 + 32640) >> 8 = 128, and 0 stays 0.
                bitmap[i + 3] = (byte)((255 + bitmap[i + 3] * alpha) >> 8);
            }
        }

        /// <summary>
        /// Always swaps bytes 0 and 2 whatever the flag is set to, and does no blending.
        /// </summary>
        public override void ConvertFromBgra()
        {
            byte r;
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                r = bitmap[i];
                bitmap[i] = bitmap[i + 2];
                bitmap[i + 2] = r;
            }
        }

        internal override bool FindPlugin(int width, int height)
        {
            // True when the existing buffer is large enough to reuse.
            return width * height * 4 <= bitmap.Length;
        }

        internal override void DisableDevice(object result)
        {
            bitmap = (byte[])result;
        }

        internal ToolboxContext Enable()
        {
            // The result has the same bounds as this surface, with two bytes per pixel: grey then
            // alpha.
            ToolboxContext context = new ToolboxContext(Bounds.X1, Bounds.Y1, Bounds.Width, Bounds.Height);
            byte[] bytes = context.Bitmap;
            int num = Width * Height;

            for (int i = 0; i < num; i++)
            {
                // Weighted grey from red, green, blue (0.299, 0.587, 0.114). The weights add up to
                // 1, so the value stays within 0..255, and the cast truncates it.
                bytes[2 * i] = (byte)(0.299 * bitmap[4 * i] + 0.587 * bitmap[4 * i + 1] + 0.114 * bitmap[4 * i + 2]);
                bytes[2 * i + 1] = bitmap[4 * i + 3];
            }

            return context;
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
            int lineSize = Bounds.Width * 4; // Should match count.
            // No reordering is needed because the layout is already red-green-blue-alpha.
            Buffer.BlockCopy(Bitmap, y * lineSize, buffer, offset, lineSize);
        }
    }
}
