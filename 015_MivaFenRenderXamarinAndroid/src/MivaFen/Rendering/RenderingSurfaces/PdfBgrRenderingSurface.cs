/*
 * Stores an image as 3 bytes per pixel in blue, green, red order, with no alpha, in a single flat
 * byte array. OpenReference sizes that array from the bounds and is called by every constructor
 * path, while AttachAspect can replace the array with another one. The writers emit pixels in red,
 * green, blue order: SortCommand and ReadProcessedImageLine swap a row copy, whereas
 * RegisterTreeNode swaps the whole bitmap in place, compresses it with Deflate or LZW, then swaps
 * it back. CreateCompatibleSurface returns a separate four-channel BGRA surface and can copy a
 * subregion into it with opaque alpha.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Core;
using MivaFen.Render.Xamarin.Android;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a bitmap with 8 bits per channel in BGR order, without alpha channel.
    /// </summary>
    public class PdfBgrRenderingSurface: PdfByteRenderingSurface
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="width">Bitmap width.</param>
        /// <param name="height">Bitmap height.</param>
        public PdfBgrRenderingSurface(int width, int height):
            this(0, 0, width, height)
        {
            // The chained constructor has already allocated the bitmap; this line sets the alpha
            // flag afterwards.
            hasAlphaChannel = false;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfBgrRenderingSurface()
        {
            this.OpenReference(0, 0, 0, 0);
        }

        internal PdfBgrRenderingSurface(int x, int y, int width, int height)
        {
            this.OpenReference(x, y, width, height);
        }

        /// <summary>
        /// Allocates width * height * 3 bytes, so a 4 x 2 surface gets 24 bytes. Bounds run from
        /// (x, y) to (x + width, y + height), which makes Bounds.Width and Bounds.Height equal the
        /// requested size.
        /// </summary>
        internal override void OpenReference(int x, int y, int width, int height)
        {
            this.bitmap = new byte[width * height * 3];
            this.channelCount = 3;
            this.type = PdfRenderingSurfaceType.BgrByte;
            this.Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        /// <summary>
        /// Replaces the activeCancel array with count new VectorConverter objects, each bound to
        /// this surface; a count of zero leaves an empty array.
        /// </summary>
        internal override void ExtractMethod(int count)
        {
            this.activeCancel = new VectorConverter[count];
            for (var i = 0; i < count; i++)
            {
                this.activeCancel[i] = new VectorConverter(this);
            }
        }

        /// <summary>
        /// Swaps the red and blue channels to convert from RGB order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertFromRgba()
        {
            byte t;

            // Swaps the first and third byte of every 3-byte pixel in place, so R, G, B becomes B,
            // G, R; calling it twice restores the original order.
            for (var i = 0; i < this.bitmap.Length; i += 3)
            {
                t = this.bitmap[i];
                this.bitmap[i] = this.bitmap[i + 2];
                this.bitmap[i + 2] = t;
            }
        }

        /// <summary>
        /// Creates compatible surface.
        /// </summary>
        /// <param name="x">X coordinate of the subregion.</param>
        /// <param name="y">Y coordinate of the subregion.</param>
        /// <param name="width">Width of the subregion.</param>
        /// <param name="height">Height of the subregion.</param>
        /// <param name="copyData">Specifies to copy data of subregion to the new surface.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // Always returns a four-channel BGRA byte surface, even though this surface has no
            // alpha.
            var bgraSurface = new PdfBgraByteRenderingSurface(x, y, width, height);
            if (copyData)
            {
                int index = 0;
                int sourceIndex = 0;

                for (var j = 0; j < height; j++)
                {
                    for (var i = 0; i < width; i++)
                    {
                        // The source offset uses this surface's Width as the row length. For
                        // example, with x = 2, y = 1, Width = 10 and pixel (i = 1, j = 0), the
                        // index is 1 * 3 * 10 + 3 * 3 = 39, and the destination index is 4.
                        sourceIndex = (j + y) * 3 * this.Width + (i + x) * 3;
                        index = (j * width + i) * 4;

                        bgraSurface.Bitmap[index] = this.bitmap[sourceIndex];
                        bgraSurface.Bitmap[index + 1] = this.bitmap[sourceIndex + 1];
                        bgraSurface.Bitmap[index + 2] = this.bitmap[sourceIndex + 2];
                        // The source has no alpha, so every copied pixel is made fully opaque.
                        bgraSurface.Bitmap[index + 3] = 255;
                    }
                }
            }

            return bgraSurface;
        }

        /// <summary>
        /// Clears bitmap with specified color.
        /// </summary>
        /// <param name="r">Red color channel.</param>
        /// <param name="g">Green color channel.</param>
        /// <param name="b">Blue color channel.</param>
        /// <param name="a">Alpha channel.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes the colour in stored B, G, R order; the alpha argument has no place to go and
            // is ignored.
            for (var i = 0; i < this.bitmap.Length; i += 3)
            {
                this.bitmap[i] = b;
                this.bitmap[i + 1] = g;
                this.bitmap[i + 2] = r;
            }
        }

        internal override void SortContext(Stream outputStream)
        {
            // Writes the stored bytes unchanged, in BGR order, sized from Width and Height rather
            // than from the array length.
            outputStream.Write(this.bitmap, 0, this.Width * this.Height * 3);
        }

        internal override bool SearchView(int x, int y)
        {
            // Reports whether an x by y region at 3 bytes per pixel fits in the current array; for
            // example, 4 x 2 needs 24 bytes and fits a 24-byte bitmap.
            return x * y * 3 <= this.bitmap.Length;
        }

        internal override void AttachAspect(object byteBitmap)
        {
            // Replaces the pixel array with the given object; the cast throws InvalidCastException
            // unless the object is a byte array. Bounds are not updated to match.
            this.bitmap = (Byte[])byteBitmap;
        }

        internal override int EditFunction()
        {
            // Returns the byte size implied by the bounds, which equals the array length produced
            // by OpenReference.
            return (this.Bounds.Height * this.Bounds.Width * 3);
        }

        internal override void SortCommand(Stream outputStream, int[] tileWidth, int[] tileHeight)
        {
            var height = this.Bounds.Height;
            var stride = this.Bounds.Width * 3;
            var buffer = new Byte[stride];
            Byte t;
            // Rows are copied into buffer and swapped there, so the stored bitmap stays in BGR
            // order.
            var data = this.Bitmap;
            
            for (var h = 0; h < height; h++)
            {
                Buffer.BlockCopy(data, h * stride, buffer, 0, stride);
                for (var i = 0; i < buffer.Length; i += 3)
                {
                    t = buffer[i + 2];
                    buffer[i + 2] = buffer[i];
                    buffer[i] = t;
                }
                outputStream.Write(buffer, 0, stride);
            }
        }

        internal override void RegisterTreeNode(Stream outputStream, TiffCompression compression, int[] tileWidth, int[] tileHeight)
        {
            var data = this.Bitmap;
            Byte t;
            // Swaps red and blue in place across the whole bitmap, so the encoder receives RGB
            // data without a second full-size copy.
            for (var i = 0; i < data.Length; i += 3)
            {
                t = data[i];
                data[i] = data[i + 2];
                data[i + 2] = t;
            }

            // The compression code is compared as an integer; only this value selects Deflate, and
            // every other value falls through to LZW.
            if ((int)compression == 32946) //Deflate
            {
                // FlateEncode returns the number of bytes it wrote, and the position is set to
                // start + length so later writes follow the compressed data.
                var known = outputStream.Position;

                var input = new MemoryStream(data);
                var length = Filter.FlateEncode(input, outputStream);
                outputStream.Position = known + length;

            }
            else
            {
                // Lzw
                var input = new MemoryStream(data);
                // The LZW filter is created with a new, empty dictionary.
                LzwFilter lzw = new LzwFilter(new PdfCosDictionary());
                lzw.Encode(input, outputStream);
            }

            // Undoes the earlier swap so the bitmap is back in BGR order. If encoding throws
            // before this point, the bitmap is left in RGB order.
            for (var i = 0; i < data.Length; i += 3)
            {
                t = data[i];
                data[i] = data[i + 2];
                data[i + 2] = t;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            var stride = this.Bounds.Width * 3;
            // Copies exactly one row of width * 3 bytes, regardless of count, then swaps only the
            // copy into RGB order.
            Buffer.BlockCopy(this.Bitmap, y * stride, buffer, offset, stride);
            byte t;
            for (var i = offset; i < stride + offset; i += 3)
            {
                t = buffer[i + 2];
                buffer[i + 2] = buffer[i];
                buffer[i] = t;
            }
        }
    }
}
