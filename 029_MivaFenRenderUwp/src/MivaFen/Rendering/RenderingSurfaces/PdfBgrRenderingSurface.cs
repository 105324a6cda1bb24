namespace MivaFen.Rendering.RenderingSurfaces
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using MivaFen.Imaging.Tiff;
    using MivaFen.Render.Uwp;

    using MivaFen.Rendering.Core;

    /// <summary>
    /// Three bytes per pixel in B, G, R order with no alpha; rows are tightly packed at width * 3
    /// bytes.
    /// </summary>
    public class PdfBgrRenderingSurface : PdfByteRenderingSurface
    {
        /// <summary>
        /// hasAlphaChannel is cleared only by this constructor; the other constructors leave the
        /// inherited value.
        /// </summary>
        public PdfBgrRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
            hasAlphaChannel = false;
        }

        public PdfBgrRenderingSurface()
        {
            AllocateBitmap(0, 0, 0, 0);
        }

        internal PdfBgrRenderingSurface(int x, int y, int width, int height)
        {
            AllocateBitmap(x, y, width, height);
        }

        internal override void AllocateBitmap(int x, int y, int width, int height)
        {
            // Reallocation discards all existing pixels; a 10 x 4 surface gets a 120-byte buffer.
            bitmap = new byte[width * height * 3];
            channelCount = 3;
            type = PdfRenderingSurfaceType.BgrByte;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void CreateRenderers(int count)
        {
            renderers = new RgbSurfaceRenderer[count];
            for (int i = 0; i < count; i++)
            {
                renderers[i] = new RgbSurfaceRenderer(this);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void ConvertFromRgba()
        {
            {
                byte t;
                // Swaps bytes 0 and 2 of every pixel in place, turning RGB into BGR; calling it
                // twice restores the original order.
                for (int i = 0; i < bitmap.Length; i += 3)
                {
                    t = bitmap[i];
                    bitmap[i] = bitmap[i + 2];
                    bitmap[i + 2] = t;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The copy is always a 4-channel BGRA surface, so the region gains an alpha byte set
            // to 255 (opaque).
            var surface = new PdfBgraByteRenderingSurface(x, y, width, height);
            if (copyData)
            {
                int newIndex = 0;
                int oldIndex = 0;
                for (int dy = 0; dy < height; dy++)
                {
                    for (int dx = 0; dx < width; dx++)
                    {
                        // Source coordinates are x, y plus dx, dy less the Bounds origin; for
                        // width 10 at the origin, pixel (2, 1) starts at byte
                        // 3 * (1 * 10 + 2) = 36.
                        oldIndex = 3 * ((dy + y - Bounds.Y1) * Width + (dx + x - Bounds.X1));
                        newIndex = 4 * (dy * width + dx);
                        surface.Bitmap[newIndex] = bitmap[oldIndex];
                        surface.Bitmap[newIndex + 1] = bitmap[oldIndex + 1];
                        surface.Bitmap[newIndex + 2] = bitmap[oldIndex + 2];
                        surface.Bitmap[newIndex + 3] = 255;
                    } // dx
                } // dy
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Written as r, g, b like the rasterizer, before ConvertFromRgba turns every pixel
            // into b, g, r; the alpha argument is ignored because there is no alpha byte.
            for (int i = 0; i < bitmap.Length; i += 3)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
            }
        }

        internal override void WriteRaw(Stream output)
        {
            output.Write(bitmap, 0, Width * Height * 3);
        }

        internal override bool CanReuseBuffer(int width, int height)
        {
            // Reports whether the existing buffer is large enough to be reused for the new size
            // without reallocating.
            return width * height * 3 <= bitmap.Length;
        }

        internal override void SetBitmap(object data)
        {
            // The array is taken by reference, not copied, and must be a byte[]; its length is not
            // checked against Bounds.
            bitmap = (byte[])data;
        }

        internal override int GetImageByteCount()
        {
            return Bounds.Height * Bounds.Width * 3;
        }

        internal override void WriteTiffStrips(Stream output, int[] stripOffsets, int[] stripByteCounts)
        {
            // swap the red and blue channels
            var height = Bounds.Height;
            var dataWidthInBytes = Bounds.Width * 3;
            var lineBuffer = new byte[dataWidthInBytes];
            var bitmap = Bitmap;

            byte t;
            // Export writes R, G, B order per pixel, built in a scratch line so the stored BGR
            // data stays unchanged.
            for (int i = 0; i < height; i++)
            {
                Buffer.BlockCopy(bitmap, i * dataWidthInBytes, lineBuffer, 0, dataWidthInBytes);
                for (int n = 0; n < lineBuffer.Length; n += 3)
                {
                    t = lineBuffer[n + 2];
                    lineBuffer[n + 2] = lineBuffer[n];
                    lineBuffer[n] = t;
                }

                output.Write(lineBuffer, 0, dataWidthInBytes);
            }
        }

        internal override void WriteCompressedTiffStrips(Stream output, TiffCompression compression, int[] stripOffsets, int[] stripByteCounts)
        {
            // swap the red and blue channels
            var data = Bitmap;

            byte t;
            // The swap is done in place on the live bitmap so the encoder sees RGB without a
            // second full-size copy; the matching swap below must run afterwards to restore BGR.
            for (int i = 0; i < data.Length; i += 3)
            {
                t = data[i];
                data[i] = data[i + 2];
                data[i + 2] = t;
            }

            if (compression == TiffCompression.Zip)
            {
                // The position is set explicitly after Flate encoding so the next strip is written
                // directly after the compressed bytes.
                long start = output.Position;
                long numberOfBytesWritten = MivaFen.Core.Filters.Filter.FlateEncode(new MemoryStream(data), output);
                output.Position = start + numberOfBytesWritten;
            }
            else
            {
                MemoryStream memDataStream = new MemoryStream(data);
                // Any compression other than ZLibFlate falls through to LZW.
                new MivaFen.Core.Filters.LzwFilter(new MivaFen.Core.Cos.PdfCosDictionary()).Encode(memDataStream, output);
            }

            // swap the red and blue channels
            for (int i = 0; i < data.Length; i += 3)
            {
                t = data[i];
                data[i] = data[i + 2];
                data[i + 2] = t;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // swap the red and blue channels
            var dataWidthInBytes = Bounds.Width * 3;
            // Copies width * 3 bytes of row y and swaps them to RGB; count is not used as a limit.
            System.Buffer.BlockCopy(Bitmap, y * dataWidthInBytes, buffer, offset, dataWidthInBytes);

            byte t;
            for (int i = offset; i < dataWidthInBytes + offset; i += 3)
            {
                t = buffer[i + 2];
                buffer[i + 2] = buffer[i];
                buffer[i] = t;
            }
        }
    }
}
