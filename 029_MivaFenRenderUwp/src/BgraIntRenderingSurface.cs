using System;
using System.IO;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Represents rendering surface with PdfBitmap format that is Bgra32Int.
    /// </summary>
    internal class BgraIntRenderingSurface : PdfIntRenderingSurface
    {

        /// <summary>
        /// Constructs instance of <see cref="BgraIntRenderingSurface"/>.
        /// </summary>
        /// <param name="width">Surface width.</param>
        /// <param name="height">Surface height.</param>
        internal BgraIntRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Starts with an empty 0x0 surface whose bitmap is allocated as a zero-length array.
        /// </summary>
        internal BgraIntRenderingSurface()
        {
            AllocateBitmap(0, 0, 0, 0);
        }

        /// <summary>
        /// Constructs instance of <see cref="BgraIntRenderingSurface"/>.
        /// </summary>
        internal BgraIntRenderingSurface(int x, int y, int width, int height)
        {
            AllocateBitmap(x, y, width, height);
        }

        internal BgraIntRenderingSurface(int[] bitmap, int x, int y, int width, int height)
        {
            // Uses the caller's array as the pixel store, without copying it; it must hold at
            // least width * height values.
            Initialize(bitmap, x, y, width, height);
        }


        internal override void AllocateBitmap(int x, int y, int width, int height)
        {
            Initialize(null, x, y, width, height);
        }

        /// <summary>
        /// Every constructor ends up here, so the four-channel BGRA type, the alpha flag and the
        /// bounds are set in one place whether the bitmap is passed in or allocated.
        /// </summary>
        internal void Initialize(int[] bitmap, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            this.bitmap = bitmap;

            // A null bitmap allocates width * height pixels, one int per pixel; for example,
            // 100x50 gives 5000 ints.
            if (bitmap == null)
                this.bitmap = new int[width * height];

            channelCount = 4;

            type = PdfRenderingSurfaceType.BgraInt;

            // Bounds are stored as corner coordinates, so X2 = x + width and Y2 = y + height.
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void PostProcess()
        {
            byte r;
            byte g;
            byte b;
            byte a;

            // When IsNativeFormat is set, each pixel is composited over white and made opaque;
            // otherwise only the byte order is rearranged.
            if (IsNativeFormat)
            {
                int val;

                for (int i = 0; i < bitmap.Length; i++)
                {
                    // red, green, blue
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)(bitmap[i] & 0xFF);
                    a = (byte)(bitmap[i] >> 24);

                    if (a < 0xFF)
                    {
                        if (a == 0x00)
                        {
                            // A fully transparent pixel becomes pure white.
                            b = g = (byte)(r = 0xFF);

                        }
                        else
                        {
                            // This is the white contribution, (256 - a) * 255. For a = 128 and r =
                            // 0 it gives (0 + 128*255) >> 8 = 127, which is mid grey.
                            val = (0x100 - a) * 0xFF;

                            r = (byte)((((a * r) + val) >> 8));
                            g = (byte)((((a * g) + val) >> 8));
                            b = (byte)((((a * b) + val) >> 8));
                        }
                    }

                    // Repacks the pixel as B,G,R,A from the high byte to the low byte, with alpha
                    // forced to 0xFF.
                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + (int)0xFF;
                }
            }
            else
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    // red, green, blue
                    a = (byte)((bitmap[i] >> 24) & 0xFF);
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)(bitmap[i] & 0xFF);

                    // Same B,G,R,A packing as above, but the original alpha is kept.
                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + a;
                }
            }
        }

        /// <summary>
        /// Creates new <see cref="PdfRenderingSurface"/> that is compatible with this instance.
        /// </summary>
        /// <param name="x">X coordinate of top left resulting surface.</param>
        /// <param name="y">Y coordinate of top left resulting surface.</param>
        /// <param name="width">Width of resulting surface.</param>
        /// <param name="height">Height of resulting surface.</param>
        /// <param name="copyData">Indicates if data from this instance to copy to resulting instance.</param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The new surface owns a fresh bitmap of width * height pixels.
            BgraIntRenderingSurface result = new BgraIntRenderingSurface(x, y, width, height);

            if (copyData)
            {
                // Copies row by row. The source index converts absolute (x, y) into this surface's
                // local coordinates using Bounds.X1, Bounds.Y1 and the row stride Width. The
                // requested rectangle must lie inside Bounds.
                for (int i = 0; i < height; i++)
                    Array.Copy(bitmap, (((y - Bounds.Y1) + i) * Width) + x - Bounds.X1, result.bitmap, i * width, width);
            }

            return result;
        }

        /// <summary>
        /// Clears surface.
        /// </summary>
        /// <param name="r">Red channel component.</param>
        /// <param name="g">Green channel component.</param>
        /// <param name="b">Blue channel component.</param>
        /// <param name="a">Alpha channel component.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs the colour as A,R,G,B from the high byte down, which is the layout
            // PostProcess reads.
            int rgba = ((a << 24) + (r << 16) + (g << 8) + b);

            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = rgba;
            }
        }

        /// <summary>
        /// Copies data of specified stream to surface bitmap data.
        /// </summary>
        /// <param name="stream">Stream to copy bitmap data from.</param>
        internal override void WriteRaw(Stream stream)
        {
            // Writes at most 8192 pixels per pass. At 4 bytes each that exactly fills the
            // 32768-byte buffer. Despite the name, bytesLeft counts pixels.
            int bufferCount = Math.Min(8192, bitmap.Length);
            int bytesLeft = bitmap.Length;
            int lineIdx = 0;
            int offset;
            byte[] buffer = new byte[32768];
            while (bytesLeft > 0)
            {
                offset = 0;
                for (int i = 0; i < bufferCount; i++)
                {
                    // Emits the low byte last, so the byte order follows the packed layout after
                    // PostProcess: bits 8, 16 and 24, then bits 0.
                    buffer[offset * 4] = (byte)(((bitmap[lineIdx]) >> 8) & 0xFF);
                    buffer[(offset * 4) + 1] = (byte)(((bitmap[lineIdx]) >> 16) & 0xFF);
                    buffer[(offset * 4) + 2] = (byte)(((bitmap[lineIdx]) >> 24) & 0xFF);
                    buffer[(offset * 4) + 3] = (byte)(((bitmap[lineIdx]) >> 0) & 0xFF);
                    lineIdx++;
                    offset++;
                }

                stream.Write(buffer, 0, offset * 4);
                bytesLeft -= bufferCount;
                bufferCount = Math.Min(8192, bytesLeft);
            }
        }

        internal override bool CanReuseBuffer(int width, int height)
        {
            // A request fits when its pixel count is no larger than the current array, even if the
            // dimensions differ.
            return width * height <= bitmap.Length;
        }

        internal override void SetBitmap(object data)
        {
            bitmap = (int[])data;
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Each line is Bounds.Width * 4 bytes. Line y starts at byte offset y * Width * 4 of
            // the int array, and buffer must hold that many bytes after offset.
            int bytesIn = Bounds.Width * 4;

            Buffer.BlockCopy(Bitmap, y * bytesIn, buffer, offset, bytesIn);

            byte r;
            // Rotates each 4-byte group left by one byte, so the first byte of each pixel moves to
            // the end.
            for (int x = offset; x < bytesIn + offset; x += 4)
            {
                r = buffer[x];
                buffer[x] = buffer[x + 1];
                buffer[x + 1] = buffer[x + 2];
                buffer[x + 2] = buffer[x + 3];
                buffer[x + 3] = r;
            }
        }

    }
}
