/*
 * Stores one int per pixel, with the row stride in syncObjectMap and the row count in rootColor.
 * While drawing, pixels are packed ARGB as A<<24|R<<16|G<<8|B, the layout Clear writes.
 * UncheckComponent rewrites the buffer in place as B<<24|G<<16|R<<8|A and can flatten transparency
 * onto white. From that layout, RemoveImage and ReadProcessedImageLine both emit the bytes R, G,
 * B, A for each pixel.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class DialogDictionary : PdfIntRenderingSurface
    {
        internal DialogDictionary(int width, int height) : this(0, 0, width, height)
        { }

        internal DialogDictionary() { BuildPlugin(0, 0, 0, 0); }

        internal DialogDictionary(int x, int y, int width, int height)
        {
            BuildPlugin(x, y, width, height);
        }

        internal DialogDictionary(int[] pixels, int x, int y, int width, int height)
        {
            ExtractOutline(pixels, x, y, width, height);
        }

        internal override void BuildPlugin(int x, int y, int width, int height)
        {
            ExtractOutline(null, x, y, width, height);
        }

        internal void ExtractOutline(int[] pixels, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            syncObjectMap = width;
            rootColor = height;
            bitmap = pixels;

            // A new array is all zero, which is fully transparent black.
            if (pixels == null) { bitmap = new int[width * height]; }

            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            // The bounds span width by height from (x, y), in the same coordinates that
            // CreateCompatibleSurface takes.
            Bounds = new BoundingBox(x, y, x + syncObjectMap, y + rootColor);
        }

        internal override void UncheckComponent()
        {
            byte red, green, blue, alpha;

            // By operator precedence each step is (alpha*c + blend) >> 8. For alpha 128 and red 0,
            // blend = 128*255 = 32640 and red = 32640 >> 8 = 127. Alpha 0 becomes white, alpha 255
            // keeps its colour, and the output alpha is always 255.
            if (BatchBuildSymbol)
            {
                int blend;

                for (int i = 0; i < bitmap.Length; i++)
                {
                    red = (byte)(bitmap[i] >> 16 & 255);
                    green = (byte)(bitmap[i] >> 8 & 255);
                    blue = (byte)(bitmap[i] & 255);
                    alpha = (byte)(bitmap[i] >> 24);

                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            blue = green = red = 255;
                        }
                        else
                        {
                            blend = (256 - alpha) * 255;
                            red = (byte)(alpha * red + blend >> 8);
                            green = (byte)(alpha * green + blend >> 8);
                            blue = (byte)(alpha * blue + blend >> 8);
                        }
                    }

                    bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + 255;
                }

                return;
            }

            // Without flattening, the channels are only reordered and alpha is kept.
            for (int i = 0; i < bitmap.Length; i++)
            {
                alpha = (byte)(bitmap[i] >> 24 & 255);
                red = (byte)(bitmap[i] >> 16 & 255);
                green = (byte)(bitmap[i] >> 8 & 255);
                blue = (byte)(bitmap[i] & 255);

                bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + alpha;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new DialogDictionary(x, y, width, height);

            if (copyData)
            {
                for (int row = 0; row < height; row++)
                {
                    // Offsets are relative to this surface's origin: with X1=10, Y1=20, stride
                    // 100, x=15 and y=25, row 0 starts at 5*100+5 = 505. The rectangle must lie
                    // inside this surface, or Array.Copy throws.
                    Array.Copy(bitmap, (y - Bounds.Y1 + row) * syncObjectMap + (x - Bounds.X1), surface.bitmap, row * width, width);
                }
            }

            return surface;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            int color = (a << 24) + (r << 16) + (g << 8) + b;

            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = color;
            }
        }

        internal override void RemoveImage(Stream stream)
        {
            // Pixels go out in chunks of up to 8192, which fill the 32768-byte buffer at 4 bytes
            // each; 20000 pixels are written as 8192, 8192 and 3616. An empty bitmap writes
            // nothing.
            int chunkSize = Math.Min(8192, bitmap.Length), remaining = bitmap.Length, pixelIndex = 0, written = 0;
            byte[] buffer = new byte[32768];
            while (remaining > 0)
            {
                written = 0;

                for (int i = 0; i < chunkSize; i++)
                {
                    buffer[4 * written] = (byte)(bitmap[pixelIndex] >> 8 & 255);
                    buffer[4 * written + 1] = (byte)(bitmap[pixelIndex] >> 16 & 255);
                    buffer[4 * written + 2] = (byte)(bitmap[pixelIndex] >> 24 & 255);
                    buffer[4 * written + 3] = (byte)(bitmap[pixelIndex] & 255);
                    pixelIndex++;
                    written++;
                }

                stream.Write(buffer, 0, written * 4);
                remaining -= chunkSize;
                chunkSize = Math.Min(8192, remaining);
            }
        }

        /// <summary>
        /// True when width*height pixels fit in the current buffer.
        /// </summary>
        internal override bool CleanVector(int width, int height) { return width * height <= bitmap.Length; }

        /// <summary>
        /// Replaces the buffer with the caller's array; an argument that is not int[] throws
        /// InvalidCastException.
        /// </summary>
        internal override void PrintXmlFile(object pixels) 
        { bitmap = (int[])pixels; }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int lineLength = Bounds.Width * 4;

            Buffer.BlockCopy(Bitmap, y * lineLength, buffer, offset, lineLength);

            byte first;

            // The block copy takes each int's bytes low byte first on little-endian hardware,
            // giving A, R, G, B; rotating each group left by one gives R, G, B, A.
            for (int i = offset; i < lineLength + offset; i += 4)
            {
                first = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = first;
            }
        }
    }
}
