/*
 * Byte-array rendering surface holding four bytes per pixel, row by row, with the row width taken
 * from Bounds. Besides allocation and clearing, it reorders channels. ConvertFromRgba rotates each
 * pixel's bytes so the last byte comes first, and can then flatten translucent pixels onto white.
 * SortConfig and ReadProcessedImageLine rotate the other way on output. CreateCompatibleSurface
 * cuts out a sub-rectangle, optionally copying its pixels.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class MemoryOptions : PdfByteRenderingSurface
    {
        internal MemoryOptions(int width, int height) : this(0, 0, width, height) { }

        internal MemoryOptions()
        {
            BatchBuildBitmap(0, 0, 0, 0);
        }

        internal MemoryOptions(int x, int y, int width, int height)
        {
            BatchBuildBitmap(x, y, width, height);
        }

        internal override void BatchBuildBitmap(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;

            // The buffer is sized exactly width × height × 4 bytes; a zero size gives an empty
            // array.
            bitmap = new byte[width * height * 4];

            channelCount = 4;

            type = PdfRenderingSurfaceType.ArgbByte;

            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void BuildTemplate(int count)
        {
            nextReason = new WindowLayout[count];

            for (var i = 0; i < count; i++)
            {
                nextReason[i] = new WindowLayout(this);
            }
        }

        public override void ConvertFromRgba()
        {
            byte temp; //temp variable to make alpha conversion work
            // Rotates each 4-byte pixel right by one, so bytes [0,1,2,3] become [3,0,1,2] and the
            // former last byte, read as alpha below, lands first.
            for (var i = 0; i < bitmap.Length; i += 4)
            {
                temp = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = temp;
            }

            if (FreeReference)
            {
                byte red, green, blue, alpha;
                int multi;

                for (var i = 0; i < bitmap.Length; i += 4)
                {
                    alpha = bitmap[i];

                    if (alpha < 255)
                    {
                        // A fully transparent pixel turns into opaque white.
                        if (alpha == 0)
                        {
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                            continue;
                        }

                        green = bitmap[i + 1];
                        blue = bitmap[i + 2];
                        red = bitmap[i + 3];

                        // Blends each color byte toward white by alpha. With alpha 128, a color of
                        // 0 gives (0 + 32640) >> 8 = 127 and a color of 255 gives (32640 + 32640)
                        // >> 8 = 255. The pixel then becomes opaque.
                        multi = (256 - alpha) * 255;

                        green = (byte)(((alpha * green) + multi) >> 8);
                        blue = (byte)(((alpha * blue) + multi) >> 8);
                        red = (byte)(((alpha * red) + multi) >> 8);

                        bitmap[i] = 255;
                        bitmap[i + 1] = green;
                        bitmap[i + 2] = blue;
                        bitmap[i + 3] = red;
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var result = new MemoryOptions(x, y, width, height);

            if (copyData)
            {
                // Rows are copied from the matching offset in this buffer. For example, bounds
                // starting at (10, 20) with Width 100 and a request at (15, 25) read the first row
                // from byte ((5 × 100) + 5) × 4 = 2020.
                for (var line = 0; line < height; line++)
                    Array.Copy(bitmap, ((((y - Bounds.Y1) + line) * Width) + (x - Bounds.X1)) * 4, result.bitmap, line * width * 4, width * 4);
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (var i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        internal override void SortConfig(Stream stream)
        {
            int offset = 0;
            var lineBuffer = new byte[4 * Width];

            // Writes one row at a time with each pixel's first byte moved to the end, reversing
            // the rotation done by ConvertFromRgba.
            for (var row = 0; row < Height; row++)
            {
                offset = 4 * row * Width;
                for (var column = 0; column < Width; column++)
                {
                    lineBuffer[4 * column] = bitmap[offset + 1];
                    lineBuffer[(4 * column) + 1] = bitmap[offset + 2];
                    lineBuffer[(4 * column) + 2] = bitmap[offset + 3];
                    lineBuffer[(4 * column) + 3] = bitmap[offset];
                    offset += 4;
                }

                stream.Write(lineBuffer, 0, lineBuffer.Length);
            }
        }

        internal override bool SplitCondition(int width, int height)
        {
            // Returns true when a width × height image fits the current buffer without growing it.
            return (width * height * 4) <= bitmap.Length;
        }

        internal override void RebuildSymbol(object data)
        {
            bitmap = (byte[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            var lineLength = Bounds.Width * 4;
            // Copies row y, which is Width × 4 bytes, into the caller's buffer starting at offset.
            // Each pixel is then rotated left by one byte there, leaving the surface itself
            // untouched.
            System.Buffer.BlockCopy(Bitmap, y * lineLength, buffer, offset, lineLength);

            byte temp;
            for (var i = offset; i < lineLength + offset; i += 4)
            {
                temp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = temp;
            }
        }
    }
}
