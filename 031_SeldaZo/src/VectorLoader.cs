/*
 * Four-byte-per-pixel rendering surface with alpha, held in one row-major byte array. Every
 * constructor calls ExtractIcon to allocate the array and set bounds. ConvertFromRgba rotates each
 * pixel so that byte 3 comes first, and it can flatten translucent pixels onto white. DeleteFile
 * and ReadProcessedImageLine rotate each pixel back the other way when they hand out rows.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class VectorLoader : PdfByteRenderingSurface
    {
        internal VectorLoader(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal VectorLoader()
        {
            ExtractIcon(0, 0, 0, 0);
        }

        internal VectorLoader(int x, int y, int width, int height)
        {
            ExtractIcon(x, y, width, height);
        }

        internal override void ExtractIcon(int x, int y, int width, int height)
        {
            // Unlike the grey surface, every constructor path sets hasAlphaChannel here.
            hasAlphaChannel = true;
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;
            Bounds = new BoundingBox(x, y, (x + width), (y + height));
        }

        internal override void QuoteBuilder(int count)
        {
            currentGenerator = new StoreTree[count];
            for (var i = 0; i < count; i++)
            {
                currentGenerator[i] = new StoreTree(this);
            }
        }

        public override void ConvertFromRgba()
        {
            byte red;

            for (var i = 0; i < bitmap.Length; i += 4)
            {
                // Per pixel, bytes b0,b1,b2,b3 become b3,b0,b1,b2; the variable named red holds
                // b3.
                red = bitmap[i + 3];
                this.bitmap[i + 3] = this.bitmap[i + 2];
                this.bitmap[i + 2] = this.bitmap[i + 1];
                this.bitmap[i + 1] = this.bitmap[i];
                bitmap[i] = red;
            }

            // After the rotation, byte 0 is the alpha; when OpenStore is set, translucent pixels
            // are composited onto white and made opaque.
            if (OpenStore)
            {
                byte green;
                byte alpha;
                int activeAlpha;
                byte alphaColor;
                for (var i = 0; i < bitmap.Length; i += 4)
                {
                    alphaColor = bitmap[i];

                    if (alphaColor < 255)
                    {
                        if (alphaColor == 0)
                        {
                            // Fully transparent pixels become opaque white.
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        }
                        else
                        {
                            red = bitmap[i + 1];
                            green = bitmap[i + 2];
                            alpha = bitmap[i + 3];

                            // Each colour becomes (a·c + (256 − a)·255) >> 8; with a = 128, black
                            // gives 127 and white gives 255.
                            activeAlpha = (256 - alphaColor) * 255;

                            red = (byte)((alphaColor * red + activeAlpha) >> 8);
                            green = (byte)((alphaColor * green + activeAlpha) >> 8);
                            alpha = (byte)((alphaColor * alpha + activeAlpha) >> 8);
                            bitmap[i] = 255;
                            bitmap[i + 1] = red;
                            bitmap[i + 2] = green;
                            bitmap[i + 3] = alpha;
                        }
                    }
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var renderingSurface = new VectorLoader(x, y, width, height);

            if (copyData)
            {
                for (var i = 0; i < height; i++)
                {
                    // Same row copy as the grey surface but with four bytes per pixel: with origin
                    // bounds, Width 100, x 10 and y 5, row 0 starts at byte 2040.
                    Array.Copy(bitmap, ((((y - Bounds.Y1) + i) * Width) + (x - Bounds.X1)) * 4, renderingSurface.bitmap, ((i) * width) * 4, width * 4);
                }
            }

            return renderingSurface;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (var i = 0; i < bitmap.Length; i += 4)
            {
                // The arguments land in byte order r, g, b, a, without the rotation that
                // ConvertFromRgba applies.
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        internal override void DeleteFile(System.IO.Stream stream)
        {
            var scanLineOffset = 0;
            // One row buffer is reused for every scan line, so memory stays at 4 × Width bytes
            // however tall the surface is.
            var buffer = new byte[4 * this.Width];
            int index;
            for (var y = 0; y < this.Height; y++)
            {
                scanLineOffset = 4 * y * this.Width;
                index = 0;
                for (var x = 0; x < this.Width; x++)
                {
                    // Each output pixel is b1, b2, b3, b0, which undoes the rotation of
                    // ConvertFromRgba.
                    buffer[index + 0] = bitmap[scanLineOffset + 1];
                    buffer[index + 1] = bitmap[scanLineOffset + 2];
                    buffer[index + 2] = bitmap[scanLineOffset + 3];
                    buffer[index + 3] = bitmap[scanLineOffset];
                    scanLineOffset += 4;
                    index += 4;
                }

                stream.Write(buffer, 0, buffer.Length);
            }
        }

        internal override bool AllocateComponent(int width, int height)
        {
            // True whenever the existing array already holds width × height pixels, including when
            // it is larger.
            return (width * height * 4) <= bitmap.Length;
        }

        internal override void PublishFunction(object data)
        {
            // Swaps in the caller's array as the pixel store without changing Bounds; anything
            // other than a byte[] throws InvalidCastException.
            bitmap = (byte[])data;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            var byteLineWidth = Bounds.Width * 4;
            // Copies row y in full from the start of the row; the buffer needs Bounds.Width × 4
            // bytes free from offset.
            Buffer.BlockCopy(Bitmap, y * byteLineWidth, buffer, offset, byteLineWidth);

            byte blue;
            for (var x = offset; x < (byteLineWidth + offset); x += 4)
            {
                // Rotates each copied pixel left, the same reordering that DeleteFile writes.
                blue = buffer[x];
                buffer[x] = buffer[x + 1];
                buffer[x + 1] = buffer[x + 2];
                buffer[x + 2] = buffer[x + 3];
                buffer[x + 3] = blue;
            }
        }
    }
}
