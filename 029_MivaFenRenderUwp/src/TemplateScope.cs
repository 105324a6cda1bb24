/*
 * A rendering surface with one int per pixel, created empty, for a size or around a given int
 * array, with Bounds placed at x, y. Clear packs colors as ARGB, and SearchActivator reads that
 * layout and rewrites every pixel in place as B, G, R, A from the high byte down, first flattening
 * it onto white when DisconnectBuilder is set. DetachForm and ReadProcessedImageLine read that
 * reordered layout out as R, G, B, A bytes.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class TemplateScope : PdfIntRenderingSurface
    {
        internal TemplateScope(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal TemplateScope()
        {
            DisconnectStream(0, 0, 0, 0);
        }

        internal TemplateScope(int x, int y, int width, int height)
        {
            DisconnectStream(x, y, width, height);
        }

        internal TemplateScope(int[] bitmap, int x, int y, int width, int height)
        {
            DetachCommand(bitmap, x, y, width, height);
        }

        internal override void DisconnectStream(int x, int y, int width, int height)
        {
            DetachCommand(null, x, y, width, height);
        }

        /// <summary>
        /// Sets width, height and pixel array; a null array is replaced by a new zeroed width *
        /// height array, and any other is kept as given.
        /// </summary>
        internal void DetachCommand(int[] bitmap, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            filterPosition = width;
            childName = height;
            this.bitmap = bitmap;
            if (bitmap == null)
            {
                this.bitmap = new int[width * height];
            }

            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;

            Bounds = new BoundingBox(x, y, x + filterPosition, y + childName);
        }

        /// <summary>
        /// Rewrites each pixel from A, R, G, B to B, G, R, A, high byte first.
        /// </summary>
        internal override void SearchActivator()
        {
            byte b, g, r, a;

            if (DisconnectBuilder == true)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    r = (byte)((bitmap[i] >> 16) & 255);
                    g = (byte)((bitmap[i] >> 8) & 255);
                    b = (byte)(bitmap[i] & 255);
                    a = (byte)(bitmap[i] >> 24);

                    // Partly transparent pixels are blended onto white, so a 128 and r 0 give (0 +
                    // 128 * 255) >> 8 = 127; alpha 0 gives pure white, and alpha becomes 255 in
                    // every case.
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            r = b = g = 255;
                        }
                        else
                        {
                            int c = ((256 - a) * 255);
                            r = (byte)(((a * r) + c) >> 8);
                            g = (byte)(((a * g) + c) >> 8);
                            b = (byte)(((a * b) + c) >> 8);
                        }
                    }

                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + 255;
                }
            }
            else
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    a = (byte)((bitmap[i] >> 24) & 255);
                    r = (byte)((bitmap[i] >> 16) & 255);
                    g = (byte)((bitmap[i] >> 8) & 255);
                    b = (byte)(bitmap[i] & 255);
                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + a;
                }
            }
        }

        /// <summary>
        /// Makes a new TemplateScope at x, y; with copyData, row j is copied from ((y - Bounds.Y1)
        /// + j) * filterPosition + (x - Bounds.X1), so the rectangle must lie inside this surface.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new TemplateScope(x, y, width, height);

            if (copyData == true)
            {
                for (int j = 0; j < height; j++)
                {
                    Array.Copy(bitmap, ((y - Bounds.Y1) + j) * filterPosition + (x - Bounds.X1), surface.bitmap, j * width, width);
                }
            }

            return surface;
        }

        /// <summary>
        /// Fills every pixel with a, r, g and b packed as ARGB.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            int value = (a << 24) + (r << 16) + (g << 8) + b;

            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = value;
            }
        }

        /// <summary>
        /// Writes the bitmap in batches of up to 8192 pixels through a 32768-byte buffer, so 20000
        /// pixels go out as 8192, 8192 and 3616. Bytes come from bits 8, 16, 24 and 0, which is R,
        /// G, B, A for pixels reordered by SearchActivator.
        /// </summary>
        internal override void DetachForm(System.IO.Stream stream)
        {
            int batchSizeInPixel = Math.Min(8192, bitmap.Length);
            int remainingPixels = bitmap.Length;
            int sourceIndex = 0;
            int bytesToWriteIndex = 0;

            byte[] bytesToWrite = new byte[32768];
            while (remainingPixels > 0)
            {
                bytesToWriteIndex = 0;
                for (int k = 0; k < batchSizeInPixel; k++)
                {
                    bytesToWrite[4 * bytesToWriteIndex] = (byte)((bitmap[sourceIndex] >> 8) & 255);
                    bytesToWrite[4 * bytesToWriteIndex + 1] = (byte)((bitmap[sourceIndex] >> 16) & 255);
                    bytesToWrite[4 * bytesToWriteIndex + 2] = (byte)((bitmap[sourceIndex] >> 24) & 255);
                    bytesToWrite[4 * bytesToWriteIndex + 3] = (byte)(bitmap[sourceIndex] & 255);
                    sourceIndex++;
                    bytesToWriteIndex++;
                }

                stream.Write(bytesToWrite, 0, bytesToWriteIndex * 4);
                remainingPixels -= batchSizeInPixel;
                batchSizeInPixel = Math.Min(8192, remainingPixels);
            }
        }

        /// <summary>
        /// Reports whether w * h pixels fit in the current array.
        /// </summary>
        internal override bool BatchBuildOutline(int w, int h)
        {
            return w * h <= bitmap.Length;
        }

        /// <summary>
        /// Replaces the array with the given object, which must be an int[] or the cast throws;
        /// width, height and Bounds stay as they were.
        /// </summary>
        internal override void IncreaseStub(object addressBook)
        {
            bitmap = (int[])addressBook;
        }

        /// <summary>
        /// Copies row y, counted from the start of the array and not from Bounds.Y1, as raw bytes,
        /// then rotates each 4-byte group left by one. On a little-endian machine a reordered pixel
        /// lies in memory as A, R, G, B and leaves as R, G, B, A.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int strideInBytes = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * strideInBytes, buffer, offset, strideInBytes);

            for (int i = offset; i < strideInBytes + offset; i += 4)
            {
                var b = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = b;
            }
        }
    }
}
