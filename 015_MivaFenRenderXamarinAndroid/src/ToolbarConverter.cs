/*
 * Pixel surface holding one int per pixel in a row-major array; Bounds places it, and pathDisposed
 * and outputInstance hold its width and height. JoinPath rewrites each A-R-G-B int in place as
 * B-G-R-A, first flattening onto white when ToggleStore is set. After that conversion, DisposeLine
 * streams each int as R, G, B, A bytes. Clear writes the A-R-G-B layout that JoinPath reads.
 */
#pragma warning disable

namespace MivaFen.Render.Xamarin.Android
{
    using System;
    using System.ComponentModel;
    using System.IO;

    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ToolbarConverter : PdfIntRenderingSurface
    {
        internal ToolbarConverter(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal ToolbarConverter()
        {
            GenerateEmulator(0, 0, 0, 0);
        }

        internal ToolbarConverter(int x, int y, int width, int height)
        {
            GenerateEmulator(x, y, width, height);
        }

        internal ToolbarConverter(int[] bitmap, int x, int y, int width, int height)
        {
            FindPartition(bitmap, x, y, width, height);
        }

        internal override void GenerateEmulator(int x, int y, int width, int height)
        {
            FindPartition(null, x, y, width, height);
        }

        /// <summary>
        /// A null bitmap gets a new zeroed width·height array, while a supplied one is used as is.
        /// Bounds spans (x, y) to (x + width, y + height).
        /// </summary>
        internal void FindPartition(int[] bitmap, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            pathDisposed = width;
            outputInstance = height;

            this.bitmap = bitmap ?? new int[width * height];
            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new BoundingBox(x, y, x + pathDisposed, y + outputInstance);
        }

        internal override void JoinPath()
        {
            byte alpha, red, green, blue;


            if (ToggleStore) // blend onto a white background
            {
                for (int i = 0; i < this.bitmap.Length; ++i)
                {
                    red = (byte)((this.bitmap[i] & 0x00FF0000) >> 16);
                    green = (byte)((this.bitmap[i] & 0x0000FF00) >> 8);
                    blue = (byte)(this.bitmap[i] & 0x000000FF);
                    alpha = (byte)((this.bitmap[i] & 0xFF000000) >> 24);
                    if (alpha < 255) // alpha is not opaque
                    {
                        // Fully transparent pixels become plain white.
                        if (alpha == 0)
                        {
                            byte maxValue = 255;
                            blue = red = green = maxValue;
                        }
                        else
                        {
                            // Blends with white: each channel becomes (alpha·c + (256 −
                            // alpha)·255)>>8, so alpha 128 over red 0 gives 32640>>8 = 127.
                            int temp = (0x100 - alpha) * 255;
                            red = (byte)(((alpha * red) + temp) >> 8);
                            green = (byte)(((alpha * green) + temp) >> 8);
                            blue = (byte)(((alpha * blue) + temp) >> 8);
                        }
                    }

                    // set fully opaque pixel

                    this.bitmap[i] = unchecked((int)((blue << 24) | (green << 16) | (red << 8) | 0xff));
                }
            }
            else // convert ARGB to BGRA
            {
                // Moves alpha from the top byte to the bottom, giving blue, green, red and alpha
                // from high to low.
                for (int i = 0; i < this.bitmap.Length; ++i)
                {
                    alpha = (byte)((this.bitmap[i] & 0xFF000000) >> 24);
                    red = (byte)((this.bitmap[i] & 0x00FF0000) >> 16);
                    green = (byte)((this.bitmap[i] & 0x0000FF00) >> 8);
                    blue = (byte)(this.bitmap[i] & 0x000000FF);
                    this.bitmap[i] = unchecked((int)((blue << 24) | (green << 16) | (red << 8) | alpha));
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new ToolbarConverter(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; ++i)
                {
                    // Source offset of row i of the requested rectangle, relative to this
                    // surface's origin; the rectangle must lie inside Bounds for the copy to stay
                    // in range.
                    int start = (y - Bounds.Y1 + i) * pathDisposed + (x - Bounds.X1);
                    int length = width;
                    Array.Copy(this.bitmap, start, surface.bitmap, i * width, length);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs the colour in A-R-G-B order, the layout JoinPath reads.
            int val = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < this.bitmap.Length; ++i)
            {
                this.bitmap[i] = val;
            }
        }

        internal override void DisposeLine(Stream stream)
        {
            const int buffLen = 8192;
            // Pixels are converted in blocks of up to 8192 into a reused byte buffer, with one
            // Write per block; an empty bitmap writes nothing.
            int blockSize = Math.Min(buffLen, this.bitmap.Length);
            int lenLeft = this.bitmap.Length;
            int startIndex = 0;
            int numOfInts = 0;
            var byteBuff = new byte[buffLen * 4];
            while (lenLeft > 0)
            {
                numOfInts = 0;
                for (int i = 0; i < blockSize; ++i)
                {
                    int pixel = this.bitmap[startIndex];
                    // Bytes come from bits 8, 16, 24 and 0, so JoinPath's B-G-R-A layout is
                    // written as R, G, B, A; for example, 0x11223344 becomes 33 22 11 44.
                    byteBuff[4 * numOfInts] = (byte)((pixel >> 8) & 0xFF);
                    byteBuff[4 * numOfInts + 1] = (byte)((pixel >> 16) & 0xFF);
                    byteBuff[4 * numOfInts + 2] = (byte)((pixel >> 24) & 0xFF);
                    byteBuff[4 * numOfInts + 3] = (byte)(pixel & 0xFF);
                    startIndex++;
                    numOfInts++;
                }

                stream.Write(byteBuff, 0, numOfInts * 4);
                lenLeft -= blockSize;
                blockSize = Math.Min(buffLen, lenLeft);
            }
        }

        internal override bool CheckAddin(int pixelsInX, int pixelsInY)
        {
            int pixels = pixelsInX * pixelsInY;
            // True when an image of pixelsInX by pixelsInY fits in the current array.
            return pixels <= this.bitmap.Length;
        }

        internal override void ExtractRegistry(object pixels)
        {
            // Swaps in the caller's array without touching width, height or Bounds; an object that
            // is not an int[] throws InvalidCastException.
            this.bitmap = (int[])pixels;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int length = Bounds.Width * 4;
            // Row y counts from 0, not from Bounds.Y1. BlockCopy offsets are in bytes, hence
            // Width·4 per row.
            Buffer.BlockCopy(Bitmap, y * length, buffer, offset, length);
            {
                byte val;
                // Rotates each 4-byte group left by one. On a little-endian platform, a B-G-R-A
                // int is stored as A, R, G, B and comes out as R, G, B, A.
                for (int i = offset; i < length + offset; i += 4)
                {
                    val = buffer[i];
                    buffer[i] = buffer[i + 1];
                    buffer[i + 1] = buffer[i + 2];
                    buffer[i + 2] = buffer[i + 3];
                    buffer[i + 3] = val;
                }
            }
        }
    }
}
