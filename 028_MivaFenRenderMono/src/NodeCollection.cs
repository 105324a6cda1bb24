/*
 * Rendering surface backed by an int array, one packed pixel per int, starting as A in the top
 * byte and then R, G, B. DeployAspect repacks every pixel into B, G, R, A order from the top byte
 * down, first blending onto white when BuildRegistry is set. DisableLine and
 * ReadProcessedImageLine then give out bytes in R, G, B, A order taken from that packing. Bounds
 * and reasonToken describe the area the array covers, and row offsets are worked out from them.
 */
#region References

using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

#endregion

namespace MivaFen.Render.Mono
{
    internal unsafe class NodeCollection : PdfIntRenderingSurface
    {
        #region Constructors

        internal NodeCollection(int width, int height) : this(0, 0, width, height)
        {
        }

        internal NodeCollection()
        {
            ResolveTextFile(0, 0, 0, 0);
        }

        internal NodeCollection(int x, int y, int width, int height)
        {
            ResolveTextFile(x, y, width, height);
        }

        internal NodeCollection(int[] data, int x, int y, int width, int height)
        {
            FindSymbol(data, x, y, width, height);
        }

        #endregion

        #region Methods

        internal override void ResolveTextFile(int x, int y, int width, int height)
        {
            FindSymbol(null, x, y, width, height);
        }

        /// <summary>
        /// Uses data as the pixel array without copying; if data is null, a zeroed width × height
        /// array is allocated.
        /// </summary>
        internal void FindSymbol(int[] data, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            reasonToken = width;
            generatorList = height;
            bitmap = data;
            if (data == null)
            {
                bitmap = new int[width * height];
            }

            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new BoundingBox(x, y, x + reasonToken, y + generatorList);
        }

        internal override void DeployAspect()
        {
            byte r, g, b, a;
            if (BuildRegistry)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    r = (byte)(bitmap[i] >> 16 & 255);
                    g = (byte)(bitmap[i] >> 8 & 255);
                    b = (byte)(bitmap[i] & 255);
                    a = (byte)(bitmap[i] >> 24);
                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            r = g = b = 255;
                        }
                        else
                        {
                            // Blends onto white: c = (a·c + (256 − a)·255) >> 8. Example: a = 128
                            // and c = 0 give 32640 >> 8 = 127. Fully transparent pixels become
                            // pure white and opaque ones are left as they are, and alpha is then
                            // set to 255.
                            var p = (256 - a) * 255;
                            r = (byte)((a * r + p) >> 8);
                            g = (byte)((a * g + p) >> 8);
                            b = (byte)((a * b + p) >> 8);
                        }
                    }

                    // B ends up in the top byte and alpha in the low byte.
                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + 255;
                }
            }
            else
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    a = (byte)(bitmap[i] >> 24 & 255);
                    r = (byte)(bitmap[i] >> 16 & 255);
                    g = (byte)(bitmap[i] >> 8 & 255);
                    b = (byte)(bitmap[i] & 255);
                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + a;
                }
            }
        }

        /// <summary>
        /// The new surface's row i is copied from this surface, shifted by the difference between
        /// the two origins. The requested area must lie inside Bounds or Array.Copy throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new NodeCollection(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bitmap, (y - Bounds.Y1 + i) * reasonToken + (x - Bounds.X1), surface.bitmap, i * width, width);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            int color = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = color;
            }
        }

        /// <summary>
        /// Writes at most 8192 pixels at a time through a 32768-byte buffer, for example 20000
        /// pixels as 8192, 8192 and 3616. For each int it writes bytes 1, 2, 3 and then 0, counting
        /// from the low byte. After DeployAspect's packing, that is R, G, B, A.
        /// </summary>
        internal override void DisableLine(Stream stream)
        {
            int bufferSize = Math.Min(8192, bitmap.Length);
            int count = bitmap.Length;
            int pos = 0;
            int i = 0;
            byte[] buffer = new byte[32768];
            while (count > 0)
            {
                i = 0;
                for (int j = 0; j < bufferSize; j++)
                {
                    buffer[4 * i] = (byte)(bitmap[pos] >> 8 & 255);
                    buffer[4 * i + 1] = (byte)(bitmap[pos] >> 16 & 255);
                    buffer[4 * i + 2] = (byte)(bitmap[pos] >> 24 & 255);
                    buffer[4 * i + 3] = (byte)(bitmap[pos] & 255);
                    pos++;
                    i++;
                }

                stream.Write(buffer, 0, i * 4);
                count -= bufferSize;
                bufferSize = Math.Min(8192, count);
            }
        }

        internal override bool EditProcess(int width, int height)
        {
            // True when the current array already holds width × height pixels, so no new
            // allocation is needed.
            return width * height <= bitmap.Length;
        }

        internal override void RemoveNetwork(object data)
        {
            // Replaces the pixel array; the object must be an int[] or the cast throws.
            bitmap = (int[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Rows are taken to be Bounds.Width ints long with no padding.
            var rs = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * rs, buffer, offset, rs);
            byte tmp;
            // Rotates each 4-byte group left by one byte, so [b0, b1, b2, b3] becomes [b1, b2, b3,
            // b0].
            for (int i = offset; i < rs + offset; i += 4)
            {
                tmp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = tmp;
            }
        }

        #endregion
    }
}
