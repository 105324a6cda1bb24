using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;
using System.IO;
using System.ComponentModel;
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Rendering surface that represents a bitmap with 32 bit precision per pixel where 8 bits are used for alpha channel and 8 bits are used for 3 color channels. This kind of rendering surfaces always has alpha channel and is used for platforms that support 32-bpp bitmap layout.
    /// </summary>
    internal class ConditionService : PdfIntRenderingSurface
    {
        /// <summary>
        /// Delegates to the four-argument constructor with the surface placed at the origin, so a
        /// new zeroed buffer of width times height pixels is allocated.
        /// </summary>
        internal ConditionService(int width, int height)
            : this(0, 0, width, height)
        { }

        internal ConditionService()
        {
            // Starts with an empty zero-sized buffer; a caller is expected to supply real pixels
            // later, for example through Uncheck or ReduceStore.
            this.ReduceStore(0, 0, 0, 0);
        }

        /// <summary>
        /// Creates a surface with a new bitmap buffer and sets alpha channel flag to <b>true</b>.
        /// </summary>
        /// <param name="x">Bitmap column.</param>
        /// <param name="y">Bitmap row.</param>
        /// <param name="width">Bitmap width in pixels.</param>
        /// <param name="height">Bitmap height in pixels.</param>
        internal ConditionService(int x, int y, int width, int height)
        {
            this.ReduceStore(x, y, width, height);
        }

        /// <summary>
        /// Adopts the supplied array as the pixel buffer without copying, so later writes to either
        /// side are seen by both.
        /// </summary>
        internal ConditionService(int[] data, int x, int y, int width, int height)
        {
            this.ReplaceConnection(data, x, y, width, height);
        }

        internal override void ReduceStore(int x, int y, int width, int height)
        {
            this.ReplaceConnection(null, x, y, width, height);
        }

        internal void ReplaceConnection(int[] data, int x, int y, int width, int height)
        {
            // These fields are set on every call, so re-sizing an existing surface also resets its
            // channel layout to four-channel BGRA with alpha.
            hasAlphaChannel = true;
            this.lineInstance = width;
            this.propStoreHeader = height;
            if (data == null)
            {
                // A new buffer is zero-filled, so every pixel starts as 0 in all four channels,
                // including alpha.
                bitmap = new int[width * height];
            }
            else
            {
                bitmap = data;
            }
            channelCount = 4;
            this.type = PdfRenderingSurfaceType.BgraInt;
            // Bounds are end-exclusive: x = 10, width = 100 gives X1 = 10 and X2 = 110.
            this.Bounds = new BoundingBox(x, y, x + this.lineInstance, y + this.propStoreHeader);
        }

        /// <summary>
        /// Reorders the channels of every pixel. When <b>AllocateComponent</b> is set, the pixels are first blended against a white background and made opaque.
        /// </summary>
        internal override void HideTreeNode()
        {
            if (this.AllocateComponent)
            {
                byte r, g, b, a;
                int t;
                for (int i = 0; i < bitmap.Length; i += 1)
                {
                    // Pixels are stored packed as alpha in the top byte, then red, green and blue,
                    // matching the layout written by Clear.
                    r = (byte)((bitmap[i] >> 16) & 255);
                    g = (byte)((bitmap[i] >> 8) & 255);
                    b = (byte)((bitmap[i]) & 255);
                    a = (byte)(bitmap[i] >> 24);

                    if (a < 255)
                    {

                        if (a == 0)
                        {

                            // A fully transparent pixel becomes pure white, whatever color bits it
                            // held.
                            b = g = r = (byte)255;
                        }
                        else
                        {
                            // Blends against white with a shift by 8 instead of a divide by 255:
                            // for a = 128, r = 0, t = 128 * 255 = 32640, giving r = 32640 >> 8 =
                            // 127.
                            t = (256 - a) * 255;
                            r = (byte)(((a * r) + t) >> 8);
                            g = (byte)(((a * g) + t) >> 8);
                            b = (byte)(((a * b) + t) >> 8);

                        }
                    }
                    // The blended pixel is repacked with blue in the top byte and alpha forced to
                    // 255, so after this pass the buffer is no longer in the layout Clear writes.
                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + 255;

                }
            }
            else
            {
                byte a, r, g, b;
                for (int i = 0; i < bitmap.Length; i += 1)
                {
                    a = (byte)((bitmap[i] >> 24) & 255);
                    r = (byte)((bitmap[i] >> 16) & 255);
                    g = (byte)((bitmap[i] >> 8) & 255);
                    b = (byte)((bitmap[i]) & 255);
                    // Rotates the bytes without blending, moving alpha from the top byte to the
                    // bottom one; calling this twice does not restore the original layout.
                    bitmap[i] = (b << 24) + (g << 16) + (r << 8) + a;
                }
            }
        }

        /// <summary>
        /// Creates a new surface which is compatible with current surface.
        /// </summary>
        /// <param name="x">X offset of new surface in view coordinate space.</param>
        /// <param name="y">Y offset of new surface in view coordinate space.</param>
        /// <param name="width">Width of new surface.</param>
        /// <param name="height">Height of new surface.</param>
        /// <param name="copyData">Whether to copy current surface data to new surface.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // Copying assumes the requested rectangle lies entirely within this surface's Bounds;
            // each row is copied from the matching offset of the source row.
            var result = new ConditionService(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i += 1)
                {
                    Array.Copy(bitmap, (y - Bounds.Y1 + i) * lineInstance + (x - Bounds.X1), result.bitmap, i * width, width);
                }
            }
            return result;
        }



        /// <summary>
        /// Clears the surface with the specified color.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs the color in the same alpha, red, green, blue order that HideTreeNode reads
            // back.
            var color = ((int)a << 24) + ((int)r << 16) + ((int)g << 8) + (int)b;
            for (int i = 0; i < bitmap.Length; i += 1)
            {
                bitmap[i] = color;
            }
        }


        /// <summary>
        /// Writes the bitmap buffer data to the supplied stream.
        /// </summary>
        /// <param name="stream">A stream to write bitmap data to.</param>
        internal override void CopyToolbox(Stream stream)
        {
            // Converts at most 8192 pixels per pass, which fills the 32768-byte staging buffer
            // exactly at four bytes per pixel.
            int blockwidth = Math.Min(8192, bitmap.Length);
            int len = bitmap.Length;
            int offset = 0;
            int toolboxSize = 0;
            var data = new byte[32768];
            while (len > 0)
            {
                toolboxSize = 0;
                for (int i = 0; i < blockwidth; i += 1)
                {
                    // Each pixel is written in the byte order of the layout produced by
                    // HideTreeNode.
                    data[toolboxSize * 4] = (byte)((bitmap[offset] >> 8) & 255);
                    data[toolboxSize * 4 + 1] = (byte)((bitmap[offset] >> 16) & 255);
                    data[toolboxSize * 4 + 2] = (byte)((bitmap[offset] >> 24) & 255);
                    data[toolboxSize * 4 + 3] = (byte)((bitmap[offset]) & 255);
                    offset++;
                    toolboxSize++;
                }
                stream.Write(data, 0, toolboxSize * 4);
                len -= blockwidth;
                // After the last full block, the remaining count sets the final block size; when
                // nothing remains, len reaches 0 and the loop ends.
                blockwidth = Math.Min(8192, len);
            }
        }

        internal override bool FindActivator(int width, int height)
        {
            // Only checks total capacity, so the buffer can be reused for any shape whose pixel
            // count fits.
            return (width * height <= bitmap.Length);
        }


        /// <summary>
        /// Replaces the bitmap buffer with the supplied array of pixels.
        /// </summary>
        internal override void Uncheck(object data)
        {
            // The object must be an int array, or the cast throws; its length is not checked
            // against the current Bounds.
            bitmap = (int[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            var pixelSize = Bounds.Width * 4;
            // Copies one full row; count is not used, so the buffer must hold Bounds.Width * 4
            // bytes from offset.
            Buffer.BlockCopy(Bitmap, y * pixelSize, buffer, offset, pixelSize);
            for (var i = offset; i < (pixelSize + offset); i += 4)
            {
                // Rotates each 4-byte group left by one byte.
                var x = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = x;
            }
        }
    }

}
