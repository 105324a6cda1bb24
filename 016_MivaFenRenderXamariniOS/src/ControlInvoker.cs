using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Represents 32 bpp RGBA image surface (8 bits per channel).
    /// </summary>
    internal class ControlInvoker : PdfByteRenderingSurface
    {
        #region Methods

        #region Public

        /// <summary>
        /// Create a new surface of a specified size.
        /// </summary>
        /// <param name="width">Width of the surface.</param>
        /// <param name="height">Height of the surface.</param>
        internal ControlInvoker(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Create a new empty surface.
        /// </summary>
        internal ControlInvoker()
        {
            this.SelectTeltanex(0, 0, 0, 0);
        }

        /// <summary>
        /// Create a new surface of a specified size.
        /// </summary>
        /// <param name="x">Horizontal coordinate on the x-axis of surface's top-left corner.</param>
        /// <param name="y">Vertical coordinate on the y-axis of surface's top-left corner.</param>
        /// <param name="width">Width of the surface.</param>
        /// <param name="height">Height of the surface.</param>
        internal ControlInvoker(int x, int y, int width, int height)
        {
            this.SelectTeltanex(x, y, width, height);
        }

        /// <summary>
        /// Initialize surface image with a specified position and size.
        /// </summary>
        /// <param name="x">Horizontal coordinate on the x-axis of surface's top-left corner.</param>
        /// <param name="y">Vertical coordinate on the y-axis of surface's top-left corner.</param>
        /// <param name="width">Width of the surface.</param>
        /// <param name="height">Height of the surface.</param>
        internal override void SelectTeltanex(int x, int y, int width, int height)
        {
            // Colour surfaces always carry transparency, so the flag is set on every
            // (re)initialisation, including the empty constructor.
            this.hasAlphaChannel = true;
            this.categoryCount = width;
            this.filterPosition = height;
            // Four bytes per pixel with rows packed back to back and no padding, so row r starts
            // at byte r * width * 4. A 0 x 0 surface gets an empty array.
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;

            // The right and bottom edges are x + width and y + height. For x = 10 and width = 100,
            // X2 is 110.
            Bounds = new BoundingBox(x, y, x + this.categoryCount, y + this.filterPosition);
        }

        /// <summary>
        /// Initialize readers writer locks array.
        /// </summary>
        /// <param name="readWriteLockCount">Number of readers/writer locks to initialize.</param>
        internal override void SelectTextFile(int readWriteLockCount)
        {
            // One ResourceResolver per slot, each bound to this surface. The array is replaced
            // outright, so earlier entries are dropped.
            messageCollection = new ResourceResolver[readWriteLockCount];

            for (int i = 0; i < readWriteLockCount; i++)
            {
                messageCollection[i] = new ResourceResolver(this);
            }
        }

        /// <summary>
        /// Converts RGBA image surface to ARGB format by shuffling byte values.
        /// </summary>
        public override void ConvertFromRgba()
        {
            // Rotates each pixel right by one byte, so R,G,B,A becomes A,R,G,B. Index 0 then holds
            // alpha, which the blending pass below relies on.
            byte temp;
            for (int i = 0; i < this.bitmap.Length; i = i + 4)
            {
                temp = this.bitmap[i + 3];
                this.bitmap[i + 3] = this.bitmap[i + 2];
                this.bitmap[i + 2] = this.bitmap[i + 1];
                this.bitmap[i + 1] = this.bitmap[i];
                this.bitmap[i] = temp;
            }
            // Runs only after the reorder, because it reads alpha from byte 0 and colours from
            // bytes 1 to 3.
            if (this.SaveSymbol)
            {
                byte a, r, g, b;
                int composite;
                for (int i = 0; i < this.bitmap.Length; i += 4)
                {
                    a = this.bitmap[i];
                    // Fully opaque pixels (255) are left untouched.
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            // A fully transparent pixel becomes opaque white, whatever colour it
                            // held.
                            this.bitmap[i] = this.bitmap[i + 1] = this.bitmap[i + 2] = this.bitmap[i + 3] = 255;
                        }
                        else
                        {
                            r = this.bitmap[i + 1];
                            g = this.bitmap[i + 2];
                            b = this.bitmap[i + 3];
                            // Blends onto white, using a shift by 8 in place of division by 255.
                            // With a = 128 and r = 0: composite = 128 * 255 = 32640, and 32640 >>
                            // 8 = 127. With a = 1 and r = 0 the result is 254. The largest sum is
                            // 255 * 255 = 65025, so each result fits in a byte.
                            composite = ((256 - a) * 255);
                            r = (byte)(((a * r) + composite) >> 8);
                            g = (byte)(((a * g) + composite) >> 8);
                            b = (byte)(((a * b) + composite) >> 8);

                            // After blending, every pixel is opaque.
                            this.bitmap[i] = 255;
                            this.bitmap[i + 1] = r;
                            this.bitmap[i + 2] = g;
                            this.bitmap[i + 3] = b;
                        }
                    }
                }
            }
        }

        #endregion

        #region IPdfRenderingSurface

        /// <summary>
        /// Create a new surface of a specified size which is compatible with the current surface.
        /// </summary>
        /// <param name="x">Horizontal coordinate on the x-axis of surface's top-left corner.</param>
        /// <param name="y">Vertical coordinate on the y-axis of surface's top-left corner.</param>
        /// <param name="width">Width of the surface.</param>
        /// <param name="height">Height of the surface.</param>
        /// <param name="copyData">Indicates whether what is in the current surface should be copied to the new surface.</param>
        /// <returns>A new instance of surface compatible with the current.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ControlInvoker result = new ControlInvoker(x, y, width, height);
            if (copyData)
            {
                for (int h = 0; h < height; h++)
                {
                    // Source offset in bytes is ((row inside this surface) * this width + (column
                    // inside this surface)) * 4, with both taken relative to Bounds. For Bounds
                    // starting at (10, 20) with width 100, x = 15 and y = 22, the first row starts
                    // at (2 * 100 + 5) * 4 = 820. The requested region must lie inside this
                    // surface, or Array.Copy throws.
                    Array.Copy(this.bitmap, (((y - Bounds.Y1 + h) * this.categoryCount) + x - Bounds.X1) * 4, result.bitmap, h * width * 4, width * 4);
                }
            }
            return result;
        }

        /// <summary>
        /// Clear surface with specified RGBA values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes r, g, b, a in that order into bytes 0 to 3 with no reordering. This is raw
            // byte order, independent of the ARGB layout used elsewhere.
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        /// <summary>
        /// Writes the surface pixels to a stream in RGBA order.
        /// </summary>
        /// <param name="mask">Stream to write the pixels to.</param>
        internal override void SortGroup(Stream mask)
        {
            int i = 0;
            // One row buffer, reused for every row and written whole each time.
            byte[] rgba = new byte[4 * categoryCount];
            for (int j = 0; j < filterPosition; j++)
            {
                i = 4 * j * categoryCount;
                for (int h = 0; h < categoryCount; h++)
                {
                    // Stored order is A,R,G,B, so bytes 1 to 3 become R,G,B and byte 0 moves to
                    // the end as A.
                    rgba[4 * h] = bitmap[i + 1];
                    rgba[4 * h + 1] = bitmap[i + 2];
                    rgba[4 * h + 2] = bitmap[i + 3];
                    rgba[4 * h + 3] = bitmap[i];
                    i += 4;
                }
                mask.Write(rgba, 0, rgba.Length);
            }
        }

        internal override bool ShowNode(int width, int height)
        {
            // True when the current array holds at least width * height four-byte pixels. For
            // example, 10 x 10 needs 400 bytes.
            int total = width * height * 4;
            return total <= bitmap.Length;
        }

        internal override void DeleteStream(object data)
        {
            // Replaces the pixel array directly. The object must be a byte[], or the cast throws
            // InvalidCastException.
            bitmap = (byte[])data;
        }

        /// <summary>
        /// Read row of rendered image data.
        /// </summary>
        /// <param name="y">Vertical coordinate on the y-axis of a specific row (same coordinate as specified in page's rendering area).</param>
        /// <param name="buffer">Buffer for image row data.</param>
        /// <param name="offset">Offset to start writing data at.</param>
        /// <param name="count">Number of bytes to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int imageWidthBytes = Bounds.Width * 4;
            // Treats y as a zero-based row in this buffer and copies exactly one full row. Width
            // comes from Bounds.
            Buffer.BlockCopy(Bitmap, y * imageWidthBytes, buffer, offset, imageWidthBytes);
            byte residual;
            // Rotates each copied pixel left by one byte, so stored A,R,G,B becomes R,G,B,A. Only
            // the caller's buffer changes; the surface keeps its order.
            for (int i = offset; i < imageWidthBytes + offset; i = i + 4)
            {
                residual = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = residual;
            }
        }
        #endregion
        #endregion
    }
}
