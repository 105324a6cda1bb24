/*
 * Stores a surface as one int per pixel; Clear packs alpha in the top byte, followed by red, green
 * and blue. ViewAspect is the shared initializer: it either adopts a caller's array or allocates
 * width * height ints, and then sets Bounds. RegisterMemory repacks every pixel so that red sits
 * in the top byte and alpha in the low byte, and it can blend onto white first.
 * ReadProcessedImageLine reverses each pixel's bytes when it exports a row. ClearDisk streams the
 * ints low byte first, in chunks of a fixed size.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfRgbaIntRenderingSurface : PdfIntRenderingSurface
    {
        public PdfRgbaIntRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public PdfRgbaIntRenderingSurface()
        {
            ListCondition(0, 0, 0, 0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRgbaIntRenderingSurface(int[] bitmap, int x, int y, int width, int height)
        {
            ViewAspect(bitmap, x, y, width, height);
        }

        internal PdfRgbaIntRenderingSurface(int logPosition, int managerInitialized, int pathHeader, int firstWindow)
        {
            ListCondition(logPosition, managerInitialized, pathHeader, firstWindow);
        }

        internal override void ListCondition(int logPosition, int managerInitialized, int pathHeader, int firstWindow)
        {
            // Always passes a new zeroed array, so the null branch in ViewAspect is not taken on
            // this path.
            ViewAspect(new int[pathHeader * firstWindow], logPosition, managerInitialized, pathHeader, firstWindow);
        }

        internal void ViewAspect(int[] logPosition, int managerInitialized, int pathHeader, int firstWindow, int lockMap)
        {
            hasAlphaChannel = true;
            bitmap = logPosition;
            if (logPosition == null)
            {
                bitmap = new int[firstWindow * lockMap];
            }
            channelCount = 4;
            type = PdfRenderingSurfaceType.RgbaInt;
            // Bounds runs from (x, y) to (x + width, y + height); the array length is not compared
            // with width * height.
            Bounds = new Core.BoundingBox(managerInitialized, pathHeader, managerInitialized + firstWindow, pathHeader + lockMap);
        }

        internal override void RegisterMemory()
        {
            byte red, green, blue, alpha;

            // With CleanContext set, translucent pixels are composited onto white first; either
            // way, each pixel ends up packed as red, green, blue and alpha from the high byte to
            // the low byte.
            if (CleanContext)
            {
                int multiplier;

                for (int i = 0; i < bitmap.Length; i++)
                {
                    red = (byte)((bitmap[i] >> 16) & 0xff);
                    green = (byte)((bitmap[i] >> 8) & 0xff);
                    blue = (byte)((bitmap[i] >> 0) & 0xff);
                    alpha = (byte)((bitmap[i] >> 24));

                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            // A fully transparent pixel becomes opaque white.
                            alpha = red = blue = green = 255;
                        }
                        else
                        {
                            // The same white blend as the byte surface: for alpha 128 over black,
                            // each channel becomes (0 + 128 * 255) >> 8 = 127, so 0x80000000
                            // becomes 0x7F7F7FFF.
                            multiplier = (256 - alpha) * 255;

                            red = (byte)(((alpha * red) + multiplier) >> 8);
                            green = (byte)(((alpha * green) + multiplier) >> 8);
                            blue = (byte)(((alpha * blue) + multiplier) >> 8);
                            alpha = 255;
                        }
                    }
                    // The new packing puts red in the top byte and alpha in the low byte; after
                    // the blend, alpha is 255.
                    bitmap[i] = ((red << 24) + (green << 16) + (blue << 8) + alpha);
                }
            }
            else
            {

                for (int i = 0; i < bitmap.Length; i++)
                {
                    alpha = (byte)((bitmap[i] >> 24) & 0xff);
                    red = (byte)((bitmap[i] >> 16) & 0xff);
                    green = (byte)((bitmap[i] >> 8) & 0xff);
                    blue = (byte)((bitmap[i] >> 0) & 0xff);

                    bitmap[i] = ((red << 24) + (green << 16) + (blue << 8) + alpha);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfRgbaIntRenderingSurface result = new PdfRgbaIntRenderingSurface(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Offsets here count ints, not bytes: row i of the crop starts at (y - Y1 + i)
                    // * Width + (x - X1) in the source and at i * width in the result.
                    Array.Copy(this.bitmap, ((y - this.Bounds.Y1) + i) * this.Width + (x - this.Bounds.X1), result.bitmap, (i * width), width);
                }
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs alpha, red, green and blue from the high byte to the low byte, which is the
            // layout RegisterMemory reads.
            int color = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < this.bitmap.Length; i++)
            {
                this.bitmap[i] = color;
            }
        }

        internal override void ClearDisk(Stream logPosition)
        {
            // Converts at most 8192 pixels per pass through one 32768-byte buffer; 20000 pixels go
            // out as 8192, 8192 and 3616, and an empty bitmap writes nothing.
            int iterationSize = Math.Min(8192, bitmap.Length);
            int iterationCount = bitmap.Length;
            int relative = 0;
            int count = 0;
            byte[] data = new byte[4 * 8192];
            while (iterationCount > 0)
            {
                count = 0;
                for (int i = 0; i < iterationSize; i++)
                {
                    // Each int goes out low byte first, so 0xAARRGGBB is written as BB GG RR AA.
                    data[4 * count + 0] = (byte)(bitmap[relative] & 0xff);
                    data[4 * count + 1] = (byte)((bitmap[relative] >> 8) & 0xff);
                    data[4 * count + 2] = (byte)((bitmap[relative] >> 16) & 0xff);
                    data[4 * count + 3] = (byte)((bitmap[relative] >> 24) & 0xff);

                    relative++;
                    count++;
                }

                // write to stream
                logPosition.Write(data, 0, count * 4);

                iterationCount -= iterationSize;
                iterationSize = Math.Min(8192, iterationCount);
            }
        }

        internal override bool UpdateWindow(int logPosition, int managerInitialized)
        {
            // Compares the pixel count with the array length directly, since each pixel here is
            // one int.
            return (logPosition * managerInitialized <= bitmap.Length);
        }

        internal override void UncheckGroup(object logPosition)
        {
            // Adopts the array by reference without updating Bounds; an argument that is not an
            // int[] throws InvalidCastException.
            bitmap = (int[])logPosition;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int padding = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * padding, buffer, offset, padding);
            byte temp;
            // Reverses the four in-memory bytes of each pixel; on a little-endian machine an int
            // packed red to alpha from high byte to low lies as A B G R, so the buffer receives R
            // G B A.
            for (int i = offset; i < padding + offset; i += 4)
            {
                temp = buffer[i + 3];
                buffer[i + 3] = buffer[i + 0];
                buffer[i + 0] = temp;

                temp = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = temp;
            }
        }
    }
}
