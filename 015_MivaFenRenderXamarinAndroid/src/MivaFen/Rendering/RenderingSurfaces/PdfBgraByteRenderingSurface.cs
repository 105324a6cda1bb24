/*
 * Keeps pixels as four bytes each in blue, green, red, alpha order, row by row from the top-left
 * of Bounds. OpenReference allocates the buffer, and every later method assumes bitmap holds Width
 * × Height × 4 bytes. The conversion methods rewrite the buffer in place and flatten partial alpha
 * onto white when SplitTeltanex is set. SortContext and ReadProcessedImageLine hand out red,
 * green, blue, alpha copies without touching the buffer. CreateCompatibleSurface and
 * ConvertToSoftMask build new surfaces from a region or a channel of this one.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Render.Xamarin.Android;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfBgraByteRenderingSurface : PdfByteRenderingSurface
    {
        /// <summary>
        /// The parameterless constructor gives an empty surface at the origin with a zero-length
        /// buffer.
        /// </summary>
        public PdfBgraByteRenderingSurface()
            : this(0, 0, 0, 0)
        {
        }

        public PdfBgraByteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal PdfBgraByteRenderingSurface(int x, int y, int width, int height)
        {
            OpenReference(x, y, width, height);
        }

        internal override void OpenReference(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            // Bounds run from (x, y) to (x + width, y + height), so pixel (px, py) starts at byte
            // ((py - y) * width + (px - x)) * 4.
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraByte;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void ExtractMethod(int trafficType)
        {
            // One BuilderSet is created per requested slot, each bound to this surface; a count of
            // zero gives an empty array.
            activeCancel = new BuilderSet[trafficType];
            for (int i = 0; i < trafficType; i++)
            {
                activeCancel[i] = new BuilderSet(this);
            }
        }

        public override void SetColorForOpaquePixelsInNativeFormat(int argb)
        {
            // The low byte of argb goes to index 0 (blue), the next byte to green and the third to
            // red, and the top byte is ignored. For example, 0x80102030 writes blue 0x30, green
            // 0x20 and red 0x10.
            byte[] buffer = new byte[] { (byte)(argb & 0xFF), (byte)(argb >> 8 & 0xFF), (byte)(argb >> 16 & 0xFF) };

            for (int i = 0; i < Width * Height * 4; i += 4)
            {
                // Every pixel with nonzero alpha is recoloured but keeps its own alpha; fully
                // transparent pixels are left alone.
                if (bitmap[i + 3] != 0)
                {
                    Buffer.BlockCopy(buffer, 0, bitmap, i, 3);
                }
            }
        }

        public override void ConvertFromBgra()
        {
            // When SplitTeltanex is false this method leaves the buffer unchanged.
            if (SplitTeltanex)
            {
                byte b, g, r, a;

                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    a = bitmap[i + 3];

                    // Opaque pixels need no change, and a zero-alpha pixel becomes opaque white.
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        }
                        else
                        {
                            b = bitmap[i];
                            g = bitmap[i + 1];
                            r = bitmap[i + 2];

                            // Each channel is blended toward 255 as (a * c + (256 - a) * 255) >>
                            // 8. For a = 128, c = 0 gives 32640 >> 8 = 127 and c = 255 gives 65280
                            // >> 8 = 255.
                            int tmp = (256 - a) * 255;

                            r = (byte)(a * r + tmp >> 8);
                            g = (byte)(a * g + tmp >> 8);
                            b = (byte)(a * b + tmp >> 8);

                            bitmap[i] = b;
                            bitmap[i + 1] = g;
                            bitmap[i + 2] = r;
                            bitmap[i + 3] = 255;
                        }
                    }
                }
            }
        }

        public override void ConvertFromRgba()
        {
            // The buffer is read as red, green, blue, alpha and left in blue, green, red, alpha
            // order. With SplitTeltanex set, every pixel also ends up opaque.
            if (SplitTeltanex)
            {
                byte b, g, r, a;

                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    a = bitmap[i + 3];

                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        }
                        else
                        {
                            // Partial-alpha pixels are read in RGBA order, blended toward white as
                            // in ConvertFromBgra, and written back in BGRA order.
                            r = bitmap[i];
                            g = bitmap[i + 1];
                            b = bitmap[i + 2];

                            int tmp = (256 - a) * 255;

                            r = (byte)(a * r + tmp >> 8);
                            g = (byte)(a * g + tmp >> 8);
                            b = (byte)(a * b + tmp >> 8);

                            bitmap[i] = b;
                            bitmap[i + 1] = g;
                            bitmap[i + 2] = r;
                            bitmap[i + 3] = 255;
                        }
                    }
                    else
                    {
                        // Opaque pixels only need red and blue swapped.
                        b = bitmap[i];
                        bitmap[i] = bitmap[i + 2];
                        bitmap[i + 2] = b;
                    }
                }
            }
            else
            {
                byte b;

                // Without flattening, the loop swaps bytes 0 and 2 of every pixel and keeps alpha
                // as is.
                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    b = bitmap[i];
                    bitmap[i] = bitmap[i + 2];
                    bitmap[i + 2] = b;
                }
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfBgraByteRenderingSurface surface = new PdfBgraByteRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Row i of the new surface comes from row (y - Bounds.Y1 + i) of this one,
                    // starting at column x - Bounds.X1. With Bounds at (10, 20), Width 100, x = 15
                    // and y = 25, the first row starts at byte (5 * 100 + 5) * 4 = 2020. The
                    // region must lie inside Bounds, or Array.Copy throws.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * channelCount, surface.bitmap, i * width * channelCount, width * channelCount);
                }
            }

            return surface;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Arguments go into bytes 0 to 3 in parameter order, r first and a last.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        internal override void SortContext(Stream documentStream)
        {
            int offset = 0;

            // A single row buffer is reused: each row is converted and written before the next, so
            // extra memory stays at one row.
            byte[] pictureDivision = new byte[channelCount * Width];

            for (int j = 0; j < Height; j++)
            {
                offset = channelCount * j * Width;

                for (int i = 0; i < Width; i++)
                {
                    // Bytes 0 and 2 are swapped, so the stream receives red, green, blue, alpha.
                    pictureDivision[channelCount * i] = bitmap[offset + 2];
                    pictureDivision[channelCount * i + 1] = bitmap[offset + 1];
                    pictureDivision[channelCount * i + 2] = bitmap[offset];
                    pictureDivision[channelCount * i + 3] = bitmap[offset + 3];

                    offset += 4;
                }

                documentStream.Write(pictureDivision, 0, pictureDivision.Length);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            PdfGray8RenderingSurface result = new PdfGray8RenderingSurface(X, Y, Width, Height);

            if (luminosity)
            {
                for (int i = 0; i < result.Bitmap.Length; i++)
                {
                    // Luminosity is the plain average of the three colour bytes, for example (30 +
                    // 60 + 90) / 3 = 60; alpha plays no part.
                    result.Bitmap[i] = (byte)((bitmap[i * 4] + bitmap[i * 4 + 1] + bitmap[i * 4 + 2]) / 3);
                }
            }
            else
            {
                for (int i = 0; i < result.Bitmap.Length; i++)
                {
                    // Otherwise the mask takes the alpha byte of each pixel.
                    result.Bitmap[i] = bitmap[i * 4 + 3];
                }
            }

            return result;
        }

        internal override bool SearchView(int width, int height)
        {
            // Returns true when width × height pixels at four bytes each fit in the current
            // buffer; a 10 × 10 request needs 400 bytes.
            return width * height * 4 <= bitmap.Length;
        }

        internal override void AttachAspect(object obj)
        {
            // Replaces the buffer outright without touching Bounds. Anything but a byte array
            // makes the cast throw InvalidCastException.
            bitmap = (byte[])obj;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int width = Bounds.Width * channelCount;

            // Copies the whole of row y (Bounds.Width × channelCount bytes) to buffer at offset.
            // It then swaps bytes 0 and 2 of each copied pixel so the caller gets red, green,
            // blue, alpha.
            Buffer.BlockCopy(Bitmap, y * width, buffer, offset, width);

            byte r;

            for (int i = offset; i < width + offset; i += 4)
            {
                r = buffer[i + 2];
                buffer[i + 2] = buffer[i];
                buffer[i] = r;
            }
        }
    }
}
