/*
 * Implements a four-byte-per-pixel surface stored as one flat byte array. Rows are handlerMap
 * pixels wide and there are filterInitialized rows. ConvertFromRgba rotates each pixel so its last
 * byte comes first. DeployAssembly and ReadProcessedImageLine rotate the first byte back to the
 * end on output. When AttachDomain is set, partly transparent pixels are also composited over
 * white during conversion.
 */
namespace MivaFen.Render.Mono
{
    using System;
    using System.ComponentModel;

    internal class StubInvoker : MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface
    {
        internal StubInvoker(int width, int height) : this(0, 0, width, height)
        { }

        internal StubInvoker()
        {
            IncreaseMemory(0, 0, 0, 0);
        }

        internal StubInvoker(int x, int y, int width, int height)
        {
            IncreaseMemory(x, y, width, height);
        }

        /// <summary>
        /// Always marks the surface as having alpha and allocates a new zero-filled buffer of width
        /// × height × 4 bytes.
        /// </summary>
        internal override void IncreaseMemory(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            handlerMap = width;
            filterInitialized = height;
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.ArgbByte;
            Bounds = new MivaFen.Rendering.Core.BoundingBox(x, y, x + handlerMap, y + filterInitialized);
        }

        /// <summary>
        /// Builds count Assistant instances, each bound to this surface, in currentId.
        /// </summary>
        internal override void CloseOutline(int count)
        {
            currentId = new Assistant[count];
            for (int i = 0; i < count; i++)
            {
                currentId[i] = new Assistant(this);
            }
        }

        /// <summary>
        /// Moves byte 3 of every pixel to byte 0 and shifts bytes 0 to 2 up by one place.
        /// </summary>
        public override void ConvertFromRgba()
        {
            byte temp;

            for (int i = 0; i < bitmap.Length; i += 4)
            {
                temp = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = temp;
            }

            // Flattens each color byte against white as (a × c + (256 - a) × 255) >> 8, then sets
            // byte 0 to 255. For example, a = 128 and c = 0 give 127. A fully transparent pixel
            // becomes all 255, and opaque pixels are left alone.
            if (AttachDomain)
            {
                byte r, g, b, a;
                int temp2;

                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    a = bitmap[i];

                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        }
                        else
                        {
                            g = bitmap[i + 1];
                            b = bitmap[i + 2];
                            r = bitmap[i + 3];

                            temp2 = (256 - a) * 255;
                            g = (byte)((a * g + temp2) >> 8);
                            b = (byte)((a * b + temp2) >> 8);
                            r = (byte)((a * r + temp2) >> 8);

                            bitmap[i] = 255;
                            bitmap[i + 1] = g;
                            bitmap[i + 2] = b;
                            bitmap[i + 3] = r;
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            StubInvoker surface = new StubInvoker(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bitmap, (((y - Bounds.Y1 + i) * handlerMap) + (x - Bounds.X1)) * 4, surface.bitmap, (i * width * 4), width * 4);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        /// <summary>
        /// Reuses one row buffer, writing bytes 1, 2, 3 and then 0 of each pixel, which undoes the
        /// ConvertFromRgba rotation.
        /// </summary>
        internal override void DeployAssembly(System.IO.Stream stream)
        {
            int offset = 0;
            byte[] line = new byte[4 * handlerMap];
            int column;

            for (int i = 0; i < filterInitialized; i++)
            {
                offset = 4 * i * handlerMap;

                for (column = 0; column < handlerMap; column++)
                {
                    line[4 * column] = bitmap[offset + 1];
                    line[4 * column + 1] = bitmap[offset + 2];
                    line[4 * column + 2] = bitmap[offset + 3];
                    line[4 * column + 3] = bitmap[offset];

                    offset += 4;
                }

                stream.Write(line, 0, line.Length);
            }
        }

        internal override bool TogglePlugin(int width, int height)
        {
            return width * height * 4 <= bitmap.Length;
        }

        /// <summary>
        /// Swaps in the caller's array as the pixel buffer without changing the dimensions or
        /// Bounds. Data that is not a byte[] throws InvalidCastException.
        /// </summary>
        internal override void BatchBuildSymbol(object data)
        {
            bitmap = (byte[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int lineSize = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * lineSize, buffer, offset, lineSize);

            byte temp;

            for (int i = offset; i < lineSize + offset; i += 4)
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
