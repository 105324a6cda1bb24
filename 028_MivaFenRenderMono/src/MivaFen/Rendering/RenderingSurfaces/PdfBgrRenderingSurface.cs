using MivaFen.Render.Mono;
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a rendering surface in BGR format.
    /// </summary>
    public class PdfBgrRenderingSurface : PdfByteRenderingSurface
    {
        /// <summary>
        /// Initializes a new instance of the PdfBgrRenderingSurface class.
        /// </summary>
        /// <param name="width">Width of the surface.</param>
        /// <param name="height">Height of the surface.</param>
        public PdfBgrRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
            hasAlphaChannel = false;
        }

        /// <summary>
        /// Initializes a new instance of the PdfBgrRenderingSurface class.
        /// </summary>
        public PdfBgrRenderingSurface()
        {
            ResolveActivity(0, 0, 0, 0);
        }

        internal PdfBgrRenderingSurface(int x, int y, int width, int height)
        {
            ResolveActivity(x, y, width, height);
        }

        internal override void ResolveActivity(int x, int y, int width, int height)
        {
            // Three bytes per pixel with no row padding; a 10 x 2 surface takes 60 bytes.
            bitmap = new byte[width * height * 3];
            channelCount = 3;
            type = PdfRenderingSurfaceType.BgrByte;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void CloneTextFile(int count)
        {
            lastCaption = new GroupLoader[count];

            for (int i = 0; i < count; i++)
            {
                lastCaption[i] = new GroupLoader(this);
            }
        }

        /// <summary>
        /// Converts surface data from RGBA to its format.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertFromRgba()
        {
            byte temp;
            for (int i = 0; i < bitmap.Length; i += 3)
            {
                // Swapping bytes 0 and 2 of each pixel turns R,G,B into B,G,R; running it twice
                // restores the data.
                temp = bitmap[i];
                bitmap[i] = bitmap[i + 2];
                bitmap[i + 2] = temp;
            }
        }

        /// <summary>
        /// Creates a compatible surface of specific size.
        /// </summary>
        /// <param name="x">X coordinate of the specified area on the current surface in the compatible surface.</param>
        /// <param name="y">Y coordinate of the specified area on the current surface in the compatible surface.</param>
        /// <param name="width">Width of the compatible surface.</param>
        /// <param name="height">Height of the compatible surface.</param>
        /// <param name="copyData">Indicates whether the current surface should be copied to the compatible surface.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The compatible surface is BGRA, so copied pixels gain an alpha byte set fully
            // opaque.
            PdfBgraByteRenderingSurface surface = new PdfBgraByteRenderingSurface(x, y, width, height);

            if (copyData)
            {
                int scanline = 0;
                int offset = 0;

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        // The source index uses this surface's Width while the destination uses
                        // the requested width; x and y are taken relative to this surface's data,
                        // not its Bounds origin.
                        offset = 3 * ((i + y) * Width + (j + x));
                        scanline = 4 * (i * width + j);

                        surface.Bitmap[scanline] = bitmap[offset];
                        surface.Bitmap[scanline + 1] = bitmap[offset + 1];
                        surface.Bitmap[scanline + 2] = bitmap[offset + 2];
                        surface.Bitmap[scanline + 3] = 255;
                    }
                }
            }

            return surface;
        }

        ///<summary>
        ///Clears data of the surface.
        ///</summary>
        ///<param name="r">Red colorant value for pixels to set.</param>
        ///<param name="g">Green colorant value for pixels to set.</param>
        ///<param name="b">Blue colorant value for pixels to set.</param>
        ///<param name="a">Alpha value for pixels to set; does nothing for surfaces without alpha channel.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Stored order is B,G,R; alpha is ignored because the surface has no alpha channel.
            for (int i = 0; i < bitmap.Length; i += 3)
            {
                bitmap[i] = b;
                bitmap[i + 1] = g;
                bitmap[i + 2] = r;
            }
        }

        internal override void UncheckGroup(Stream stream)
        {
            stream.Write(bitmap, 0, Width * Height * 3);
        }

        internal override bool FindPlugin(int width, int height)
        {
            // The buffer can be reused for any size whose pixel data fits in the current array.
            return width * height * 3 <= bitmap.Length;
        }

        internal override void DisableDevice(Object data)
        {
            bitmap = (byte[])data;
        }

        internal override int TestAction()
        {
            return Bounds.Height * Bounds.Width * 3;
        }

        internal override void CloneReference(Stream stream, int[] stripOffsets, int[] stripByteCounts)
        {

            int height = Bounds.Height;
            int lineLength = Bounds.Width * 3;
            byte temp;
            byte[] buffer = new byte[lineLength];
            byte[] bitmap = Bitmap;

            for (int i = 0; i < height; i++)
            {
                Buffer.BlockCopy(bitmap, i * lineLength, buffer, 0, lineLength);

                for (int j = 0; j < buffer.Length; j += 3)
                {
                    temp = buffer[j + 2];
                    buffer[j + 2] = buffer[j];
                    buffer[j] = temp;
                }

                stream.Write(buffer, 0, lineLength);
            }
        }

        internal override void ListBuilder(Stream stream, TiffCompression compression, int[] stripOffsets, int[] stripByteCounts)
        {
            // The swap happens in place on the live bitmap so no copy is needed for encoding; the
            // loop after encoding swaps back, and an exception from the encoder would leave the
            // surface in RGB order.
            byte[] data = Bitmap;
            int length = TestAction();

            byte temp;
            for (int i = 0; i < length; i += 3)
            {
                temp = data[i];
                data[i] = data[i + 2];
                data[i + 2] = temp;
            }

            if (compression == TiffCompression.AdobeDeflate)
            {
                long originalPosition, encodedLength;
                // The stream position is set after encoding to start plus encoded length, so later
                // writes follow the compressed data.
                originalPosition = stream.Position;
                encodedLength = Filter.FlateEncode(new MemoryStream(data, 0, length), stream);
                stream.Position = originalPosition + encodedLength;
            }
            else
            {
                MemoryStream memoryStream = new MemoryStream(data, 0, length);
                LzwFilter filter = new LzwFilter(new PdfCosDictionary());
                filter.Encode(memoryStream, stream);
            }

            for (int i = 0; i < length; i += 3)
            {
                temp = data[i];
                data[i] = data[i + 2];
                data[i + 2] = temp;
            }
        }


        /// <summary>
        /// Reads processed line of data.
        /// </summary>
        /// <param name="y">Index of the image line to read.</param>
        /// <param name="buffer">Buffer to read the line; still may be NULL, if not available for the surface.</param>
        /// <param name="offset">The zero-based byte offset in the buffer at which to begin reading the line.</param>
        /// <param name="count">The amount of bytes to read.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int scanLine = Bounds.Width * 3;
            Buffer.BlockCopy(Bitmap, y * scanLine, buffer, offset, scanLine);

            byte temp;
            // One row of width * 3 bytes is copied and converted to R,G,B in the caller's buffer;
            // the surface data itself is not changed.
            for (int i = offset; i < scanLine + offset; i += 3)
            {
                temp = buffer[i + 2];
                buffer[i + 2] = buffer[i];
                buffer[i] = temp;
            }
        }
    }
}
