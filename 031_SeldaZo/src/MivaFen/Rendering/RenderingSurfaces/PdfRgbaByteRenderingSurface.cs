/*
 * Stores an RGBA image as a flat byte array, four bytes per pixel in row-major order, with Bounds
 * giving its position and size. ListCondition allocates the array for all three constructors, and
 * UncheckGroup can swap in an outside array afterwards. The other methods work in place on that
 * array: they blend onto white, flip rows, fill, scale alpha, swap red and blue, crop into a new
 * surface, and build a gray-plus-alpha copy. ClearDisk and ReadProcessedImageLine hand the bytes
 * out in their stored order.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfRgbaByteRenderingSurface : PdfByteRenderingSurface
    {
        public PdfRgbaByteRenderingSurface(int width, int height)
             : this(0, 0, width, height)
        {
        }

        public PdfRgbaByteRenderingSurface()
        {
            ListCondition(0, 0, 0, 0);
        }

        internal PdfRgbaByteRenderingSurface(int logPosition, int managerInitialized, int pathHeader, int firstWindow)
        {
            ListCondition(logPosition, managerInitialized, pathHeader, firstWindow);
        }

        internal override void ListCondition(int logPosition, int managerInitialized, int pathHeader, int firstWindow)
        {
            hasAlphaChannel = true;
            // Replaces any previous pixels with a zeroed array; a width of 3 and a height of 2
            // give 24 bytes, and Bounds spans x to x + width and y to y + height.
            bitmap = new byte[pathHeader * firstWindow * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.RgbaByte;
            Bounds = new Core.BoundingBox(logPosition, managerInitialized, logPosition + pathHeader, managerInitialized + firstWindow);
        }

        internal override void TestAssembly(int logPosition)
        {
            // Creates logPosition SolutionSerializer objects, each constructed with this surface;
            // a count of zero yields an empty array.
            generatorDisposed = new Render.Wpf.SolutionSerializer[logPosition];
            for (int i = 0; i < logPosition; i++)
            {
                generatorDisposed[i] = new Render.Wpf.SolutionSerializer(this);
            }
        }

        public override void ConvertFromRgba()
        {
            // Does nothing unless CleanContext is set; when it is, every pixel that is not fully
            // opaque is composited onto white and made opaque.
            if (CleanContext)
            {
                unsafe
                {
                    fixed (byte* ptr = bitmap)
                    {
                        byte r, g, b, a;
                        int multiplier;
                        for (int i = 0; i < bitmap.Length; i += 4)
                        {
                            a = ptr[i + 3];
                            if (a < 255)
                            {
                                if (a == 0)
                                {
                                    // A fully transparent pixel becomes opaque white; the chained
                                    // assignment sets all four bytes to 255.
                                    r = ptr[i] = ptr[i + 1] = ptr[i + 2] = (ptr[i + 3] = 255);
                                }
                                else
                                {
                                    r = ptr[i];
                                    g = ptr[i + 1];
                                    b = ptr[i + 2];

                                    // Each channel becomes (a * c + (256 - a) * 255) >> 8; for a =
                                    // 128, red 0 gives 32640 >> 8 = 127 and red 255 gives 65280 >>
                                    // 8 = 255.
                                    multiplier = (256 - a) * 255;

                                    r = (byte)(((a * r) + multiplier) >> 8);
                                    g = (byte)(((a * g) + multiplier) >> 8);
                                    b = (byte)(((a * b) + multiplier) >> 8);

                                    ptr[i] = r;
                                    ptr[i + 1] = g;
                                    ptr[i + 2] = b;
                                    ptr[i + 3] = 255;
                                }
                            }
                        }
                    }
                }
            }
        }

        public override void FlipVertical()
        {
            // Swaps row i with row Height - 1 - i over the top half; with Height 5, rows 0 and 4
            // swap, rows 1 and 3 swap, and the middle row stays.
            int halfHeight = (int)(this.Height / 2);
            int stride = this.Width * 4;
            byte[] temp = new byte[stride];

            for (int i = 0; i < halfHeight; i++)
            {
                // The top row is saved first because the next copy overwrites it.
                Buffer.BlockCopy(bitmap, i * stride, temp, 0, stride);
                Buffer.BlockCopy(this.bitmap, ((this.Height - i) - 1) * stride, bitmap, i * stride, stride);
                Buffer.BlockCopy(temp, 0, bitmap, ((this.Height - i) - 1) * stride, stride);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfRgbaByteRenderingSurface result = new PdfRgbaByteRenderingSurface(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // The source offset is ((y - Y1 + i) * Width + (x - X1)) * 4; with X1 = 10, Y1
                    // = 20, Width 100, x = 15, y = 22 and i = 0 it is (200 + 5) * 4 = 820, and a
                    // rectangle reaching past the source array makes Array.Copy throw.
                    Array.Copy(this.bitmap, (((y - this.Bounds.Y1) + i) * this.Width + (x - this.Bounds.X1)) * 4, result.bitmap, i * width * 4, width * 4);
                }
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                this.bitmap[i] = r;
                this.bitmap[i + 1] = g;
                this.bitmap[i + 2] = b;
                this.bitmap[i + 3] = a;
            }
        }

        internal override void ClearDisk(Stream logPosition)
        {
            // Writes Width * Height * 4 bytes exactly as stored, with no channel reordering.
            logPosition.Write(bitmap, 0, Width * Height * 4);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                // Scales alpha by the factor alpha / 256 with a +255 bias: 255 with alpha 255
                // stays 255 (65280 >> 8), 128 with 128 gives 64, and alpha 0 sets every pixel's
                // alpha to 0.
                bitmap[i + 3] = (byte)((255 + (bitmap[i + 3] * alpha)) >> 8);
            }
        }

        public override void ConvertFromBgra()
        {
            // Runs with no condition and swaps bytes 0 and 2 of every pixel, so two calls restore
            // the original order.
            unsafe
            {
                fixed (byte* ptr = bitmap)
                {
                    byte t;
                    for (int i = 0; i < bitmap.Length; i += 4)
                    {
                        t = ptr[i];
                        ptr[i] = ptr[i + 2];
                        ptr[i + 2] = t;
                    }
                }
            }
        }

        internal override bool UpdateWindow(int logPosition, int managerInitialized)
        {
            // True when the product of the two arguments times 4 bytes fits within the current
            // array length.
            return (logPosition * managerInitialized * 4) <= bitmap.Length;
        }

        internal override void UncheckGroup(object logPosition)
        {
            // Adopts the given array as is, without copying it or changing Bounds; an argument
            // that is not a byte[] throws InvalidCastException.
            bitmap = (byte[])logPosition;
        }

        internal Render.Wpf.ResourceToken FindSymbol()
        {
            Render.Wpf.ResourceToken result = new Render.Wpf.ResourceToken(Bounds.X1, Bounds.Y1, Bounds.Width, Bounds.Height);
            byte[] resultBuffer = result.Bitmap;
            int count = Width * Height;
            for (int i = 0; i < count; i++)
            {
                // Gray uses the 0.299, 0.587 and 0.114 luma weights and the cast truncates, so
                // pure red 255 gives 76.245 and is stored as 76; alpha goes into the second byte
                // of each two-byte pixel.
                resultBuffer[2 * i] = (byte)((0.299 * bitmap[4 * i + 0]) + (0.587 * bitmap[4 * i + 1]) + (0.114 * bitmap[4 * i + 2]));
                resultBuffer[2 * i + 1] = bitmap[4 * i + 3];
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int packetLength = Bounds.Width * 4;
            // Copies row y with no reordering, since the storage is already in R G B A byte order.
            Buffer.BlockCopy(Bitmap, y * packetLength, buffer, offset, packetLength);
        }
    }
}
