/*
 * Renders into one 32-bit int per pixel, packed as alpha, red, green, blue from the high byte
 * down, as Clear writes them. Every constructor funnels into CloneDisk, which sets size, channel
 * count, surface type and device bounds and either adopts a caller's array or allocates one.
 * DeployGroup repacks the pixels in place as blue, green, red, alpha from high to low, optionally
 * flattening transparency onto white, and DeleteWindow unpacks that layout into bytes.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// PdfIntRenderingSurface implementation.
    /// </summary>
    internal class GroupHelper : PdfIntRenderingSurface
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GroupHelper"/> class.
        /// </summary>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        internal GroupHelper(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupHelper"/> class.
        /// </summary>
        internal GroupHelper()
        {
            CloneAssembly(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupHelper"/> class.
        /// </summary>
        /// <param name="x">X.</param>
        /// <param name="y">Y.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        internal GroupHelper(int x, int y, int width, int height)
        {
            CloneAssembly(x, y, width, height);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupHelper"/> class.
        /// </summary>
        /// <param name="pixels">Image pixels.</param>
        /// <param name="x">X.</param>
        /// <param name="y">Y.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        internal GroupHelper(int[] pixels, int x, int y, int width, int height)
        {
            // The caller's array becomes the surface buffer itself, not a copy, so writes through
            // either are seen by both.
            CloneDisk(pixels, x, y, width, height);
        }

        /// <see cref = "PdfIntRenderingSurface.Init" />
        internal override void CloneAssembly(int x, int y, int width, int height)
        {
            // Passing null makes CloneDisk allocate a fresh buffer.
            CloneDisk(null, x, y, width, height);
        }

        /// <see cref = "PdfIntRenderingSurface.Init" />
        internal void CloneDisk(int[] pixels, int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            imgWid = width;
            imgHei = height;
            bitmap = pixels;
            if (pixels == null)
            {
                // Zero-filled, so a new surface starts fully transparent black.
                bitmap = new int[width * height];
            }

            channelCount = 4;

            type = PdfRenderingSurfaceType.BgraInt;

            // Bounds are in device space: x 10, y 20, width 100, height 50 give a box from (10,20)
            // to (110,70).
            Bounds = new BoundingBox(x, y, x + imgWid, y + imgHei);
        }

        /// <see cref = "PdfRenderingSurface.DoPostProcessing" />
        internal override void DeployGroup()
        {
            byte r;
            byte g;
            byte b;
            byte a;

            // When AddPlugin is set, each pixel is blended onto a white background and made
            // opaque; otherwise its alpha is kept.
            if (AddPlugin)
            {
                int inverse;

                for (int i = 0; i < bitmap.Length; i++)
                {
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)(bitmap[i] & 0xFF);
                    a = (byte)(bitmap[i] >> 24);

                    if (a < 255)
                    {
                        if (a == 0)
                        {
                            r = 255;
                            g = 255;
                            b = 255;
                        }
                        else
                        {
                            // Blends toward white with an 8-bit shift in place of dividing by 255:
                            // for alpha 128, inverse is 128*255 = 32640, so red 0 becomes 32640>>8
                            // = 127 and red 255 becomes 65280>>8 = 255.
                            inverse = (256 - a) * 255;
                            r = (byte)((a * r + inverse) >> 8);
                            g = (byte)((a * g + inverse) >> 8);
                            b = (byte)((a * b + inverse) >> 8);
                        }
                    }

                    // Stores blue in the high byte and opaque alpha in the low byte, the layout
                    // DeleteWindow reads back.
                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + 255;
                }

                return;
            }

            // Same repack without blending, carrying each pixel's own alpha into the low byte.
            for (int i = 0; i < bitmap.Length; i++)
            {
                a = (byte)((bitmap[i] >> 24) & 0xFF);
                r = (byte)((bitmap[i] >> 16) & 0xFF);
                g = (byte)((bitmap[i] >> 8) & 0xFF);
                b = (byte)(bitmap[i] & 0xFF);

                bitmap[i] = (b << 24) + (g << 16) + (r << 8) + a;
            }
        }

        /// <inheritdoc/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            GroupHelper newSurface = new GroupHelper(x, y, width, height);

            //based on surface sizes and given stream parameters some space may not be rendered
            //so we copy compatible  surface original data
            if (copyData)
            {
                for (int line = 0; line < height; line++)
                {
                    // The source offset is taken relative to this surface's bounds: with Bounds at
                    // (0,0), imgWid 100, x 10 and y 5, row 0 starts at index 510; Array.Copy
                    // throws if the rectangle reaches outside this buffer.
                    System.Array.Copy(bitmap, ((y - Bounds.Y1 + line) * imgWid + (x - Bounds.X1)), newSurface.bitmap, line * width, width);
                }
            }

            return newSurface;
        }

        /// <inheritdoc/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs ARGB, the layout before DeployGroup, not the one after it.
            int colorInt = (a << 24) + (r << 16) + (g << 8) + b;

            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = colorInt;
            }
        }

        /// <see cref = "PdfRenderingSurface.WriteToStream" />
        internal override void DeleteWindow(Stream stream)
        {
            // Works in chunks of at most 8192 pixels, matching the 32768-byte scratch buffer;
            // bytesToWrite counts pixels left, not bytes.
            int count = Math.Min(8192, bitmap.Length);

            int bytesToWrite = bitmap.Length;

            int integersRead = 0;

            int integersToRead = 0;

            byte[] bytes = new byte[8192 * 4];

            while (bytesToWrite > 0)
            {
                integersToRead = 0;

                for (int i = 0; i < count; i++)
                {
                    // With the layout DeployGroup leaves, these four bytes come out as red, green,
                    // blue, alpha.
                    bytes[4 * integersToRead + 0 + 0] = (byte)((bitmap[integersRead] >> 8) & 0xFF);
                    bytes[4 * integersToRead + 1 + 0] = (byte)((bitmap[integersRead] >> 16) & 0xFF);
                    bytes[4 * integersToRead + 2 + 0] = (byte)((bitmap[integersRead] >> 24) & 0xFF);
                    bytes[4 * integersToRead + 3 + 0] = (byte)(bitmap[integersRead] & 0xFF);

                    integersRead++;
                    integersToRead++;
                }

                stream.Write(bytes, 0, integersToRead * 4);

                bytesToWrite -= count;

                // The last chunk shrinks to the remainder, and the loop ends when no pixels
                // remain.
                count = Math.Min(8192, bytesToWrite);
            }
        }

        /// <since>3.2.3</since>
        internal override bool CheckCondition(int width, int height)
        {
            // True when the existing buffer already holds width*height pixels.
            return (width * height) <= bitmap.Length;
        }

        /// <since>3.2.5</since>
        internal override void ClonePartition(object data)
        {
            // Replaces the buffer with the given int array; size and bounds stay as they were, and
            // any other type throws an InvalidCastException.
            bitmap = (int[])data;
        }

        /// <inheritdoc/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int steps = Bounds.Width * 4;

            // Row y is counted from the start of the buffer and the copy is in bytes, so each int
            // lands in the buffer in the device's native byte order.
            Buffer.BlockCopy(Bitmap, y * steps, buffer, offset, steps);

            byte temp = 0;

            // Rotates each four bytes left by one; on a little-endian device an int from
            // DeployGroup arrives as alpha, red, green, blue and leaves as red, green, blue,
            // alpha.
            for (int i = offset; i < steps + offset; i = i + 4)
            {
                temp = buffer[i + 0];
                buffer[i + 0] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = temp;
            }

        }
    }
}
