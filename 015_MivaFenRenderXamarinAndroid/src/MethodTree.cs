/*
 * A rendering surface that holds one int per pixel; Clear packs it as alpha, red, green, blue from
 * the high byte to the low byte. DisconnectPage sets the size, buffer, channel count, type and
 * bounds that every constructor relies on. HideXmlFile rewrites each pixel into blue, green, red,
 * alpha order, optionally blending it onto white, and FreeActivator and ReadProcessedImageLine
 * then export the ints as bytes.
 */
using System;
using System.IO;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Graphics;

using System.ComponentModel;

using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
    internal class MethodTree : PdfIntRenderingSurface
    {
        internal MethodTree(int width, int height) 
            : this(0, 0, width, height)
        { 
        }

        internal MethodTree()
        {
            ListPartition(0, 0, 0, 0);
        }

        internal MethodTree(int xOrigin, int yOrigin, int width, int height)
        {
            ListPartition(xOrigin, yOrigin, width, height);
        }

        internal MethodTree(int[] buffer, int xOrigin, int yOrigin, int width, int height)
        {
            DisconnectPage(buffer, xOrigin, yOrigin, width, height);
        }

        internal override void ListPartition(int xOrigin, int yOrigin, int width, int height)
        {
            DisconnectPage(null, xOrigin, yOrigin, width, height);
        }

        internal void DisconnectPage(int[] buffer, int xOrigin, int yOrigin, int width, int height)
        {
            hasAlphaChannel = true;
            idLength = width;
            nameCollection = height;


            // Only a null buffer gets a fresh array of width*height ints; a supplied buffer is
            // used directly.
            bitmap = buffer;

            if (buffer == null)
            {
                bitmap = new int[width * height];
            }
            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new BoundingBox(xOrigin, yOrigin, xOrigin + idLength, yOrigin + nameCollection);
        }

        internal override void HideXmlFile()
        {
            byte red, green, blue, alpha;
            // When SelectStream is true, pixels are blended onto white and made opaque. Alpha 0
            // becomes white, and alpha 128 with red 0 gives (128*0 + 128*255) >> 8 = 127.
            if (SelectStream)
            {
                {
                    int a;
                    int i = 0;
                    for (; i < bitmap.Length; i++)
                    {
                        red = (byte)((bitmap[i] >> 16) & 255);
                        green = (byte)((bitmap[i] >> 8) & 255);
                        blue = (byte)(bitmap[i] & 255);
                        alpha = (byte)(bitmap[i] >> 24);

                        if (alpha < 255)
                        {
                            if (alpha == 0)
                            {
                                blue = (byte)(green = (byte)(red = 255));
                            }
                            else
                            {
                                a = ((256 - alpha) * 255);
                                red = (byte)(((alpha * red) + a) >> 8);
                                green = (byte)(((alpha * green) + a) >> 8);
                                blue = (byte)(((alpha * blue) + a) >> 8);
                            }
                        }

                        // Packs blue, green, red and alpha from the high byte to the low byte.
                        // Because this happens in place, a second call would read the new order as
                        // if it were the old one.
                        bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + (255);
                    }
                }
                return;
            }

            // Without blending, the channels only change order and alpha moves to the low byte.
            for (int i = 0; i < this.bitmap.Length; i++)
            {
                alpha = (byte)((this.bitmap[i] >> 24) & 255);
                red = (byte)((this.bitmap[i] >> 16) & 255);
                green = (byte)((this.bitmap[i] >> 8) & 255);
                blue = (byte)((this.bitmap[i] & 255));
                this.bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + (alpha);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            MethodTree newSurface = new MethodTree(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; ++i)
                {
                    // The source index is row (y - Y1 + i) times this surface's width plus column
                    // x - X1; with bounds at the origin, width 100, x=10 and y=5, row 0 starts at
                    // 510.
                    Array.Copy(
                        this.bitmap,
                        (y - this.Bounds.Y1 + i) * this.idLength + (x - this.Bounds.X1),
                        newSurface.bitmap,
                        i * width,
                        width
                    );
                }
            }

            return newSurface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs alpha, red, green and blue from the high byte to the low byte.
            int n = (a << 24) + (r << 16) + (g << 8) + b;

            for (int i = 0; i < this.bitmap.Length; i++)
            {
                this.bitmap[i] = n;
            }
        }

        internal override void FreeActivator(Stream outputStream)
        {
            // Works in chunks of up to 8192 pixels, so 20000 pixels go out as 8192, 8192 and 3616,
            // and an empty bitmap writes nothing.
            int bytesPerIteration = Math.Min(8192, this.bitmap.Length);  // 32k in a chunk.
            int rem = this.bitmap.Length;
            int index = 0;
            int outputByteIndex = 0;
            byte[] outputRow = new byte[32768];

            while (rem > 0)
            {
                outputByteIndex = 0;

                for (int i = 0; i < bytesPerIteration; i++)
                {
                    // Writes bits 8-15, 16-23, 24-31 and then 0-7; after HideXmlFile has run, that
                    // order is red, green, blue, alpha.
                    outputRow[(4 * outputByteIndex)] = (byte)((this.bitmap[index] >> 8) & 255);
                    outputRow[(4 * outputByteIndex) + 1] = (byte)((this.bitmap[index] >> 16) & 255);
                    outputRow[(4 * outputByteIndex) + 2] = (byte)((this.bitmap[index] >> 24) & 255);
                    outputRow[(4 * outputByteIndex) + 3] = (byte)((this.bitmap[index] & 255));

                    index++;
                    outputByteIndex++;
                }

                outputStream.Write(outputRow, 0, (outputByteIndex * 4));

                rem -= bytesPerIteration;

                bytesPerIteration = Math.Min(8192, rem);
            }
        }

        internal override bool OrderProcess(int width, int height)
        {
            // Only the total pixel count is compared with the buffer length; the row width is not
            // checked.
            return (width * height <= this.bitmap.Length);
        }

        internal override void AttachMenu(object bitmap)
        {
            // The object must be an int[], or the cast throws InvalidCastException.
            this.bitmap = (int[])bitmap;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies row y as raw bytes, then rotates each four-byte group left by one; on a
            // little-endian device this gives the same byte order as FreeActivator.
            int byteCount = this.Bounds.Width * 4;

            Buffer.BlockCopy(this.Bitmap, y * byteCount, buffer, offset, byteCount);

            byte tmp;
            for (int i = offset; i < (byteCount + offset); i += 4)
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
