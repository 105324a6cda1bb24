using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Render.Xamarin.Mac;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a surface on which PDF content can be rendered with 4 100% opaque channels in each pixel.
    /// The order of channels is R, G, B, A.
    /// </summary>
    public class PdfRgbaByteRenderingSurface : PdfByteRenderingSurface
    {
        /// <summary>
        /// Initializes a new instance of the MivaFen.Rendering.RenderingSurfaces.PdfRgbaByteRenderingSurface class.
        /// </summary>
        /// <param name="width">The width of the surface.</param>
        /// <param name="height">The height of the surface.</param>
        public PdfRgbaByteRenderingSurface(int width, int height) : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MivaFen.Rendering.RenderingSurfaces.PdfRgbaByteRenderingSurface class.
        /// </summary>
        public PdfRgbaByteRenderingSurface()
        {
            TestStub(0, 0, 0, 0);
        }

        internal PdfRgbaByteRenderingSurface(int x, int y, int width, int height)
        {
            TestStub(x, y, width, height);
        }

        /// <summary>
        /// Zero-filled buffer of width*height*4 bytes in R, G, B, A order.
        /// </summary>
        internal override void TestStub(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.RgbaByte;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void ListDatabase(int count)
        {
            parentManager = new TemplateStack[count];
            for (int i = 0; i < count; i++)
            {
                parentManager[i] = new TemplateStack(this);
            }
        }

        /// <summary>
        /// Converts the pixel bitmap format to Rgba byte format.
        /// </summary>
        public override void ConvertFromRgba()
        {
            // Without EnableMemory nothing changes, because the buffer is already R, G, B, A.
            if (EnableMemory)
            {
                byte b, g, r, a;
                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    a = bitmap[i + 3];
                    if (a < 0xFF)
                    {
                        if (a == 0)
                        {
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 0xFF;
                        }
                        else
                        {
                            r = bitmap[i];
                            g = bitmap[i + 1];
                            b = bitmap[i + 2];

                            // Blend onto white: (a*c + (256-a)*255) >> 8. With a=128 and c=0 the
                            // result is 127.
                            int bgReverseAlpha = (0x100 - a) * 0xFF;

                            r = (byte)((a * r + bgReverseAlpha) >> 8);
                            g = (byte)((a * g + bgReverseAlpha) >> 8);
                            b = (byte)((a * b + bgReverseAlpha) >> 8);

                            bitmap[i] = r;
                            bitmap[i + 1] = g;
                            bitmap[i + 2] = b;
                            bitmap[i + 3] = 0xFF;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Swaps rows from the outside in. The middle row of an odd height stays in place, and a
        /// single line buffer is reused.
        /// </summary>
        public override void FlipVertical()
        {
            var count = Height / 2;
            var lenLine = Width * 4;
            var lineBuffer = new byte[lenLine];

            for (var line = 0; line < count; line++)
            {
                Buffer.BlockCopy(bitmap, line * lenLine, lineBuffer, 0, lenLine);
                Buffer.BlockCopy(bitmap, (Height - line - 1) * lenLine, bitmap, line * lenLine, lenLine);
                Buffer.BlockCopy(lineBuffer, 0, bitmap, (Height - line - 1) * lenLine, lenLine);
            }
        }
        
        /// <summary>
        /// Creates a new rendering surface with its position and dimensions relative to the current rendering surface, optionally copying pixels from the current surface.
        /// </summary>
        /// <param name="x">The x-coordinate of the created rendering surface.</param>
        /// <param name="y">The y-coordinate of the created rendering surface.</param>
        /// <param name="width">The width of the created rendering surface.</param>
        /// <param name="height">The height of the created rendering surface.</param>
        /// <param name="copyData">Flag indicating whether to copy pixel data from the current rendering surface to the created rendering surface.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new PdfRgbaByteRenderingSurface(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 4, surface.bitmap,
                               i * width * 4,
                               width * 4);
                }
            }
            return surface;
        }

        /// <summary>
        /// Clears the current transparency group with the specified background color.
        /// </summary>
        /// <param name="r">The red value of the background color.</param>
        /// <param name="g">The green value of the background color.</param>
        /// <param name="b">The blue value of the background color.</param>
        /// <param name="a">The alpha value of the background color.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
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

        internal override void ToggleForm(Stream stream)
        {
            // Writes the buffer as it is, Width*Height*4 bytes.
            stream.Write(bitmap, 0, Width * Height * 4);
        }

        /// <summary>
        /// Scales the alpha channel of the surface by the specified value.
        /// </summary>
        /// <param name="alpha">The alpha value in the range from 0 to 255.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                // Precedence makes this (255 + old*alpha) >> 8. With old=255 and alpha=255 the
                // result is (255+65025) >> 8 = 255, and alpha=0 gives 0.
                bitmap[i + 3] = (byte)(255 + bitmap[i + 3] * alpha >> 8);
            }
        }

        /// <summary>
        /// Converts the pixel bitmap format to Bgra byte format.
        /// </summary>
        public override void ConvertFromBgra()
        {
            // Swapping bytes 0 and 2 converts in either direction, and alpha is never blended
            // here.
            byte b;

            for (int i = 0; i < bitmap.Length; i += 4)
            {
                b = bitmap[i];
                bitmap[i] = bitmap[i + 2];
                bitmap[i + 2] = b;
            }
        }

        internal override bool AllocateResource(int width, int height)
        {
            return width * height * 4 <= bitmap.Length;
        }

        internal override void AllocateReference(object data)
        {
            bitmap = (byte[]) data;
        }

        /// <summary>
        /// Converts the current surface to a gray surface with an alpha channel.
        /// </summary>
        /// <returns>The gray surface.</returns>
        internal MenuItemTable CheckAssistant()
        {
            // The gray surface stores two bytes per pixel: gray, then alpha.
            var surface = new MenuItemTable(Bounds.X1, Bounds.Y1, Bounds.Width, Bounds.Height);

            var rawBitmap = surface.Bitmap;
            int len = Width * Height;
            for (int i = 0; i < len; i++)
            {
                // The weights 0.299, 0.587 and 0.114 sum to 1, so the result stays within 0..255.
                // The cast truncates.
                rawBitmap[2 * i] = (byte)(0.299 * bitmap[4 * i] + 0.587 * bitmap[4 * i + 1] + 0.114 * bitmap[4 * i + 2]);
                rawBitmap[2 * i + 1] = bitmap[4 * i + 3];
            }
            return surface;
        }

        /// <summary>
        /// Reads the processed image line at the specified index.
        /// </summary>
        /// <param name="y">The line index.</param>
        /// <param name="buffer">The buffer to read image data into.</param>
        /// <param name="offset">The buffer offset.</param>
        /// <param name="count">The number of bytes to read.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            var lenLine = Bounds.Width * 4;

            // Plain row copy with no reordering. count is not used.
            Buffer.BlockCopy(Bitmap, y * lenLine, buffer, offset, lenLine);
        }
    }
}
