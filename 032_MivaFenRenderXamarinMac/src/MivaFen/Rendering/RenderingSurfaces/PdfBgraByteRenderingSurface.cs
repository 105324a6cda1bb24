using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Render.Xamarin.Mac;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a surface on which PDF content can be rendered with 4 100% opaque channels in each pixel.
    /// The order of channels is B, G, R, A.
    /// </summary>
    public class PdfBgraByteRenderingSurface : PdfByteRenderingSurface
    {
        /// <summary>
        /// Initializes a new instance of the MivaFen.Rendering.RenderingSurfaces.PdfBgraByteRenderingSurface class.
        /// </summary>
        /// <param name="width">The width of the surface.</param>
        /// <param name="height">The height of the surface.</param>
        public PdfBgraByteRenderingSurface(int width, int height) : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MivaFen.Rendering.RenderingSurfaces.PdfBgraByteRenderingSurface class.
        /// </summary>
        public PdfBgraByteRenderingSurface()
        {
            TestStub(0, 0, 0, 0);
        }

        internal PdfBgraByteRenderingSurface(int x, int y, int width, int height)
        {
            TestStub(x, y, width, height);
        }
        
        /// <summary>
        /// Sets up a zero-filled buffer of width*height*4 bytes, four bytes per pixel in B, G, R, A
        /// order. Bounds run from (x, y) to (x + width, y + height). A zero size gives an empty
        /// buffer.
        /// </summary>
        internal override void TestStub(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraByte;
            Bounds = new Core.BoundingBox(x, y, x + width, y + height);
        }

        /// <summary>
        /// Builds count TemplateStack entries, each bound to this surface.
        /// </summary>
        internal override void ListDatabase(int count)
        {
            parentManager = new TemplateStack[count];
            for (int i = 0; i < count; i++)
            {
                parentManager[i] = new TemplateStack(this);
            }
        }
        
        /// <summary>
        /// Only the low 24 bits of argb are used. Byte 0 of a pixel gets bits 0-7, byte 1 gets bits
        /// 8-15 and byte 2 gets bits 16-23. Alpha is left as it is, and pixels with alpha 0 keep
        /// their colour.
        /// </summary>
        public override void SetColorForOpaquePixelsInNativeFormat(int argb)
        {
            var color = new byte[] { (byte)(argb & 0xFF), (byte)(argb >> 8 & 0xFF), (byte)(argb >> 16 & 0xFF) };
            for (var i = 0; i < Width * Height * 4; i += 4)
            {
                if (bitmap[i + 3] != 0)
                {
                    Buffer.BlockCopy(color, 0, bitmap, i, 3);
                }
            }
        }

        /// <summary>
        /// Converts the pixel bitmap format to Bgra byte format.
        /// </summary>
        public override void ConvertFromBgra()
        {
            // When EnableMemory is false the buffer is left unchanged, since it already holds B,
            // G, R, A.
            if (EnableMemory)
            {
                byte b, r, g, a;
                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    a = bitmap[i + 3];
                    // Opaque pixels need no change.
                    if (a < 0xFF)
                    {
                        if (a == 0)
                        {
                            // A fully transparent pixel becomes opaque white.
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 0xFF;
                        }
                        else
                        {
                            b = bitmap[i];
                            g = bitmap[i + 1];
                            r = bitmap[i + 2];

                            // Blends onto white in integer arithmetic: out = (a*c + (256-a)*255)
                            // >> 8. With a=128 and c=0 this gives (0 + 128*255) >> 8 = 127. The
                            // sum never exceeds 256*255, so the result fits in a byte.
                            int bgReverseAlpha = (0x100 - a) * 0xFF;

                            r = (byte)((a * r + bgReverseAlpha) >> 8);
                            g = (byte)((a * g + bgReverseAlpha) >> 8);
                            b = (byte)((a * b + bgReverseAlpha) >> 8);

                            bitmap[i] = b;
                            bitmap[i + 1] = g;
                            bitmap[i + 2] = r;
                            bitmap[i + 3] = 0xFF;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts the pixel bitmap format to Rgba byte format.
        /// </summary>
        public override void ConvertFromRgba()
        {
            // The buffer holds R, G, B, A on entry, and every pixel ends in B, G, R, A order.
            if (EnableMemory)
            {
                byte b, r, g, a;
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

                            int bgReverseAlpha = (0x100 - a) * 0xFF;

                            r = (byte)((a * r + bgReverseAlpha) >> 8);
                            g = (byte)((a * g + bgReverseAlpha) >> 8);
                            b = (byte)((a * b + bgReverseAlpha) >> 8);

                            bitmap[i] = b;
                            bitmap[i + 1] = g;
                            bitmap[i + 2] = r;
                            bitmap[i + 3] = 0xFF;
                        }
                    }
                    else
                    {
                        // Opaque pixels only need bytes 0 and 2 swapped.
                        b = bitmap[i];
                        bitmap[i] = bitmap[i + 2];
                        bitmap[i + 2] = b;
                    }
                }
            }
            else
            {
                // Without blending, each pixel just has bytes 0 and 2 swapped and alpha is
                // untouched.
                byte b;
                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    b = bitmap[i];
                    bitmap[i] = bitmap[i + 2];
                    bitmap[i + 2] = b;
                }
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
            var surface = new PdfBgraByteRenderingSurface(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // The source offset is the row and column relative to this surface's top-left
                    // corner, times 4 bytes. The requested rectangle must lie inside this surface,
                    // or Array.Copy throws. With Bounds at (10,20), Width 100 and a request at
                    // (15,25), row 0 starts at ((5*100)+5)*4 = 2020.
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
            // r, g, b and a go into bytes 0 to 3 as given, so callers pass them in the order they
            // want stored.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        /// <summary>
        /// Writes Height rows of 4*Width bytes with bytes 0 and 2 swapped, so the stream gets R, G,
        /// B, A. The bitmap itself is not changed, and one row buffer is reused for every row.
        /// </summary>
        internal override void ToggleForm(Stream stream)
        {
            var p = 0;
            var resultLine = new byte[4 * Width];
            for (var i = 0; i < Height; i++)
            {
                p = 4 * i * Width;

                for (var j = 0; j < Width; j++)
                {
                    resultLine[4 * j] = bitmap[p + 2];
                    resultLine[4 * j + 1] = bitmap[p + 1];
                    resultLine[4 * j + 2] = bitmap[p];
                    resultLine[4 * j + 3] = bitmap[p + 3];
                    p += 4;
                }

                stream.Write(resultLine, 0, resultLine.Length);
            }

        }

        /// <summary>
        /// Converts the current PdfRenderingSurface to a soft mask.
        /// </summary>
        /// <param name="luminosity">A flag indicating whether the luminosity of the surface or the alpha channel should be used for creating the soft mask.</param>
        /// <returns>An image mask.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            // The mask has one byte per pixel, and mask pixel j reads from byte 4j of this bitmap.
            var mask = new PdfGray8RenderingSurface(X, Y, Width, Height);
            if (luminosity)
            {
                for (int j = 0; j < mask.Bitmap.Length; j++)
                {
                    // Takes the plain average of the three colour bytes. The integer division
                    // truncates, and the largest value is 765/3 = 255.
                    mask.Bitmap[j] = (byte)((bitmap[j << 2] + bitmap[(j << 2) + 1] + bitmap[(j << 2) + 2]) / 3);
                }
            }
            else
            {
                for (int j = 0; j < mask.Bitmap.Length; j++)
                {
                    // The mask takes the alpha byte of each pixel.
                    mask.Bitmap[j] = bitmap[(j << 2) + 3];
                }
            }
            return mask;
        }
        internal override bool AllocateResource(int width, int height)
        {
            // Only checks that the existing buffer is large enough; nothing is allocated.
            return width * height * 4 <= bitmap.Length;
        }

        internal override void AllocateReference(object data)
        {
            // data must be a byte[], or the cast throws. Its size is not checked here.
            bitmap = (byte[]) data;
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
            // count is not used. Exactly one row of Bounds.Width*4 bytes is copied, so buffer
            // needs that much room from offset.
            var lenLine = Bounds.Width * 4;

            Buffer.BlockCopy(Bitmap, y * lenLine, buffer, offset, lenLine);

            byte b;
            // Swaps bytes 0 and 2 in the copy only, so the caller gets R, G, B, A.
            for (var i = offset; i < lenLine + offset; i += 4)
            {
                b = buffer[i + 2];
                buffer[i + 2] = buffer[i];
                buffer[i] = b;
            }
        }
    }
}
