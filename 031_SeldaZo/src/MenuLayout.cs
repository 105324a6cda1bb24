/*
 * Holds lookup tables from integer codes to WPF line-join, line-cap and fill-rule values, and a
 * 4-byte-per-pixel surface whose bytes are kept in alpha, red, green, blue order. The surface
 * takes data converted from RGBA and can optionally flatten transparency onto white. It also cuts
 * sub-surfaces and writes its rows out as RGBA, either to a stream or one line at a time into a
 * caller's buffer.
 */
using System;
using System.Windows;
using System.Windows.Media;

using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class MenuLayout
    {
        /// <summary>
        /// Indexed by numeric code: 0 is Miter, 1 Round, 2 Bevel; any other code throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal static PenLineJoin[] generator = {PenLineJoin.Miter, PenLineJoin.Round, PenLineJoin.Bevel};
        internal static PenLineCap[] currentManager = {PenLineCap.Flat, PenLineCap.Round, PenLineCap.Square};
        /// <summary>
        /// Code 0 selects EvenOdd and code 1 Nonzero.
        /// </summary>
        internal static FillRule[] parentAddress = {FillRule.EvenOdd, FillRule.Nonzero};
    }

    internal class NodeEventArgs : PdfByteRenderingSurface
    {
        internal NodeEventArgs(int width, int height) : this(0, 0, width, height)
        {
        }

        internal NodeEventArgs()
        {
            CleanServer(0, 0, 0, 0);
        }

        internal NodeEventArgs(int x, int y, int width, int height)
        {
            CleanServer(x, y, width, height);
        }

        /// <summary>
        /// Replaces the buffer with width × height × 4 zeroed bytes and sets the bounds from x, y
        /// to x + width, y + height, dropping any earlier pixel data.
        /// </summary>
        internal override void CleanServer(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = new byte[width*height*4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;

            Bounds = new BoundingBox(x, y, x + width,
                y + height);
        }

        internal override void ConnectVector(int count)
        {
            keywordsHandle = new ImageType[count];
            for (int i = 0; i < count; i++)
            {
                keywordsHandle[i] = new ImageType(this);
            }
        }

        /// <summary>
        /// Rotates each pixel from R, G, B, A to A, R, G, B by moving the last byte to the front.
        /// </summary>
        public override void ConvertFromRgba()
        {
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                var last = bitmap[i + 3];

                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = last;
            }

            // With HideWindow set, partly transparent pixels are blended onto white and made
            // opaque; opaque pixels are skipped and fully transparent ones become white.
            if (HideWindow)
            {
                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    byte red, green, blue, alpha;

                    alpha = bitmap[i];

                    if (alpha == 255)
                    {
                        continue;
                    }

                    red = bitmap[i + 1];
                    green = bitmap[i + 2];
                    blue = bitmap[i + 3];

                    if (alpha == 0)
                    {
                        bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                    }
                    else
                    {
                        // Each channel becomes (alpha × c + (256 − alpha) × 255) >> 8, e.g. alpha
                        // 128 and red 0 give (0 + 32640) >> 8 = 127.
                        var background = (0x100 - alpha)*0xff; // 0xff = 255

                        red = (byte) ((alpha*red + background) >> 8);
                        green = (byte) ((alpha*green + background) >> 8);
                        blue = (byte) ((alpha*blue + background) >> 8);

                        bitmap[i] = 0xff;
                        bitmap[i + 1] = red;
                        bitmap[i + 2] = green;
                        bitmap[i + 3] = blue;
                    }
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height,
            bool copyData)
        {
            var surface = new NodeEventArgs(x, y, width, height);

            if (copyData)
            {
                for (int row = 0; row < height; row++)
                {
                    // The source offset is the pixel index relative to this surface's origin times
                    // 4; the requested rectangle must lie inside these bounds or Array.Copy
                    // throws.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + row) * Width + (x - Bounds.X1)) << 2,
                        surface.bitmap,
                        row*width << 2, width << 2);
                }
            }

            return surface;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes r, g, b, a into bytes 0 to 3 of every pixel in that order, without reordering
            // them.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        /// <summary>
        /// Writes one row at a time, reordering each pixel from the stored A, R, G, B to R, G, B,
        /// A; the line buffer is reused for every row.
        /// </summary>
        internal override void HideSolution(System.IO.Stream stream)
        {
            int source = 0;
            var line = new byte[4*Width];

            for (int row = 0; row < Height; row++)
            {
                source = row*Width << 2;

                for (int column = 0; column < Width; column++)
                {
                    line[column << 2] = bitmap[source + 1]; // Red
                    line[(column << 2) + 1] = bitmap[source + 2]; // Green
                    line[(column << 2) + 2] = bitmap[source + 3]; // Blue
                    line[(column << 2) + 3] = bitmap[source]; // Alpha

                    source += 4;
                }

                stream.Write(line, 0, line.Length);
            }
        }

        internal override bool OpenStream(int width, int height)
        {
            return width*height*4 <= bitmap.Length;
        }

        /// <summary>
        /// Adopts the given array as the pixel buffer; anything other than a byte array throws
        /// InvalidCastException.
        /// </summary>
        internal override void ConnectFile(object data)
        {
            bitmap = (byte[]) data;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies exactly one row of Bounds.Width × 4 bytes from row y and turns each pixel
            // from A, R, G, B into R, G, B, A in the caller's buffer.
            int lineLength = Bounds.Width << 2;

            Buffer.BlockCopy(Bitmap, y*lineLength, buffer, offset, lineLength);

            for (int i = offset; i < lineLength + offset; i += 4)
            {
                var first = buffer[i]; // Alpha
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = first;
            }
        }
    }
}
