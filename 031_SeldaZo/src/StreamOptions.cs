/*
 * Handles a rendering surface that stores one int per pixel, which can either be allocated or wrap
 * an int array the caller supplies. Clear and ReplaceForm read pixels packed as alpha, red, green,
 * blue from the high byte down. ReplaceForm repacks each pixel as blue, green, red, alpha from the
 * high byte down, and when UncheckDatabase is set it first blends partly transparent pixels onto
 * white and makes them opaque. DisposePane and ReadProcessedImageLine turn the ints into bytes for
 * output. CreateCompatibleSurface copies sub-rectangles counted in pixels.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.CompilerServices;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    // Up to 32 bits per pixel
    internal class StreamOptions : PdfIntRenderingSurface
    {
        #region Contructors

        internal StreamOptions(int width, int height) :
            this(0, 0, width, height)
        { }

        internal StreamOptions()
        {
            this.InsertForm(0, 0, 0, 0);
        }

        internal StreamOptions(int x, int y, int width, int height)
        {
            this.InsertForm(x, y, width, height);
        }

        internal StreamOptions(int[] bitmap, int x, int y, int width, int height)
        {
            this.CloneNetwork(bitmap, x, y, width, height);
        }

        #endregion Contructors

        internal override void InsertForm(int x, int y, int width, int height)
        {
            this.CloneNetwork(null, x, y, width, height);
        }

        internal void CloneNetwork(int[] bitmap, int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;
            // A supplied array is used as is, with no size check; a new array is allocated only
            // when none is given.
            this.bitmap = bitmap;
            if (bitmap == null)
            {
                this.bitmap = new int[width * height];
            }
            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.BgraInt;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void ReplaceForm()
        {
            byte r, g, b, a;
            if (this.UncheckDatabase)
            {
                int tmpIfNotAlpha;

                for (int i = 0; i < this.bitmap.Length; i++)
                {
                    r = (byte)((this.bitmap[i] >> 16) & 0xFF);
                    g = (byte)((this.bitmap[i] >> 8) & 0xFF);
                    b = (byte)((this.bitmap[i] >> 0) & 0xFF);
                    a = (byte)(this.bitmap[i] >> 24);
                    // Pixels with alpha 255 keep their colour, and alpha 0 becomes white.
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            b = g = r = byte.MaxValue;
						}
						else
						{
							// Blends onto white, e.g. a = 64 and r = 100: (6400 + 192*255) >> 8 =
							// 55360 >> 8 = 216.
							tmpIfNotAlpha = (256 - a) * 255;
							r = (byte)(((a * r) + tmpIfNotAlpha) >> 8);
							g = (byte)(((a * g) + tmpIfNotAlpha) >> 8);
							b = (byte)(((a * b) + tmpIfNotAlpha) >> 8);
						}
                    }
                    // Alpha is forced to 255 in the low byte. A blue value of 128 or more shifted
                    // by 24 sets the sign bit, which is fine because the int holds raw bits.
                    this.bitmap[i] = (b << 24) + (g << 16) + (r << 8) + byte.MaxValue;
                }
            }
            else
            {
                for (int i = 0; i < this.bitmap.Length; i++)
                {
                    a = (byte)((this.bitmap[i] >> 24) & 0xFF);
                    r = (byte)((this.bitmap[i] >> 16) & 0xFF);
                    g = (byte)((this.bitmap[i] >> 8) & 0xFF);
                    b = (byte)((this.bitmap[i] >> 0) & 0xFF);
                    // The same repacking without blending, keeping the original alpha in the low
                    // byte.
                    this.bitmap[i] = (b << 24) + (g << 16) + (r << 8) + a;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            StreamOptions surface = new StreamOptions(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Offsets count ints, not bytes, because each pixel is a single array element.
                    Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + i) * this.Width) + (x - this.Bounds.X1), surface.bitmap, i * width, width);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs a, r, g, b from the high byte down, the layout ReplaceForm reads.
            int argb = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < this.bitmap.Length; i++)
            {
                this.bitmap[i] = argb;
            }
        }

        internal override void DisposePane(System.IO.Stream stream)
        {
            // Works in chunks of up to 8192 pixels, which fill the 32768-byte buffer exactly. For
            // 20000 pixels the chunks are 8192, 8192 and 3616; an empty bitmap writes nothing.
            int cachedChunkSize = Math.Min(8192, this.bitmap.Length);
            int length = this.bitmap.Length;
            int j = 0;
            int n = 0;
            byte[] lineBuffer = new byte[32768];

            while (length > 0)
            {
                n = 0;
                for (int i = 0; i < cachedChunkSize; i++)
                {
                    // Writes bits 8-15, 16-23, 24-31 and then 0-7 of each pixel; after ReplaceForm
                    // these are r, g, b, a.
                    lineBuffer[4 * n] = (byte)((this.bitmap[j] >> 8) & 0xFF);
                    lineBuffer[4 * n + 1] = (byte)((this.bitmap[j] >> 16) & 0xFF);
                    lineBuffer[4 * n + 2] = (byte)((this.bitmap[j] >> 24) & 0xFF);
                    lineBuffer[4 * n + 3] = (byte)((this.bitmap[j]) & 0xFF);
                    j++;
                    n++;
                }
                stream.Write(lineBuffer, 0, n * 4);
                length -= cachedChunkSize;
                cachedChunkSize = Math.Min(8192, length);
            }
        }

        internal override bool SortEditor(int width, int height)
        {
            // Compares pixel counts, since each pixel is one array element.
            return width * height <= this.bitmap.Length;
        }

        internal override void PrintPage(object pageBuffer)
        {
            this.bitmap = ((int[])pageBuffer);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int lineLength = this.Bounds.Width * 4;
            // BlockCopy counts bytes, so y*lineLength selects row y and the bytes come in the
            // machine's memory order. On a little-endian machine the rotation below leaves each
            // pixel in the same byte order DisposePane writes.
            Buffer.BlockCopy(this.Bitmap, y * lineLength, buffer, offset, lineLength);
            
            byte tmp;
            for (int i = offset; i < lineLength + offset; i += 4)
            {
                tmp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = tmp;
            }
        }

    }
}
