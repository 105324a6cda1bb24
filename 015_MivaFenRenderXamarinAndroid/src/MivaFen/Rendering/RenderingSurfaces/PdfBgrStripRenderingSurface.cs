/*
 * Holds a bitmap with three bytes per pixel and no alpha, one byte array per row. AttachDatabase
 * swaps the first and third byte of each pixel in place, and SortCommand, RegisterTreeNode and
 * ReadProcessedImageLine output rows with that same swap. SortCommand and ReadProcessedImageLine
 * swap copies of the rows. RegisterTreeNode swaps the bitmap itself, compresses each row to a
 * stream, then swaps it back. CreateCompatibleSurface widens a rectangle into an opaque surface
 * with four bytes per pixel.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    #region PdfBgrStripRenderingSurface

    public class PdfBgrStripRenderingSurface : PdfStripRenderingSurface<byte>
    {
        #region Constructors

        public PdfBgrStripRenderingSurface(int width, int height) : this(0, 0, width, height)
        {

        }

        public PdfBgrStripRenderingSurface() : this(0, 0, 0, 0)
        {

        }

        internal PdfBgrStripRenderingSurface(int width, int height, int channelCount, int offest) : this(null, width, height, channelCount, offest)
        {

        }

        /// <summary>
        /// A supplied bitmap is used as storage, and only a null one makes OpenReference allocate.
        /// Pixels are three bytes with three channels and no alpha.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfBgrStripRenderingSurface(byte[][] bitmap, int width, int height, int channelCount, int offest) : base(bitmap, width, height, channelCount, offest)
        {
            type = PdfRenderingSurfaceType.BgrByte;
            pixelSize = 3;

            if (bitmap == null)
            {
                OpenReference(width, height, channelCount, offest);
            }

            hasAlphaChannel = false;
            this.channelCount = 3;
        }

        #endregion Constructors

        #region Methods

        #region Methods

        internal override void ExtractMethod(int count)
        {
            // Replaces activeCancel with count new RegistryDesigner objects, each given this
            // surface; a count of 0 leaves an empty array.
            this.activeCancel = new RegistryDesigner[count];
            for (int i = 0; i < count; i++)
            {
                activeCancel[i] = new RegistryDesigner(this);
            }
        }

        internal override void OpenReference(int width, int height, int channelCount, int offset)
        {
            base.OpenReference(width, height, channelCount, offset);
        }

        #region Public Methods

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes r, g, b into each 3-byte pixel. There is no slot for a, so it is ignored, and
            // rows must hold whole pixels.
            foreach (byte[] line in Bitmap)
            {
                for (int i = 0; i < line.Length; i += 3)
                {
                    line[i] = r;
                    line[i + 1] = g;
                    line[i + 2] = b;
                }
            }
        }

        #endregion Public Methods
        #endregion Methods

        #region Methods

        internal override void AttachDatabase()
        {
            byte temp;

            // Swaps bytes 0 and 2 of every pixel in place, so (p0, p1, p2) becomes (p2, p1, p0). A
            // second call restores the original order.
            foreach (byte[] line in Bitmap)
            {
                for (int i = 0; i < line.Length; i += 3)
                {
                    temp = line[i + 2];
                    line[i + 2] = line[i];
                    line[i] = temp;
                }
            }
        }

        internal override bool SearchView(int width, int height)
        {
            byte[][] bitmap = Bitmap;
            // Checks width as width·3 bytes, and only against the first row.
            return bitmap.Length >= height && bitmap[0].Length >= (width * pixelSize) ? true : false;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The returned surface is an RGBA byte surface with four bytes per pixel, not a BGR
            // one.
            var surface = new PdfRgbaStripRenderingSurface<byte>(x, y, width, height);

            if (copyData == true)
            {
                int lineIndex2 = 0;
                int lineIndex1 = 0;
                byte[][] bitmap1 = Bitmap;
                byte[][] bitmap2 = surface.Bitmap;

                for (int j = 0; j < height; j++)
                {
                    for (int i = 0; i < width; i++)
                    {
                        // Here x and y index the bitmap directly, without subtracting Bounds.X1 or
                        // Bounds.Y1. For example, x = 2 and i = 1 read bytes 9–11 of row j + y and
                        // write bytes 4–6 in the same order, with byte 7 set to 255.
                        lineIndex1 = (i + x) * 3;
                        lineIndex2 = i * 4;
                        bitmap2[j][lineIndex2] = bitmap1[j + y][lineIndex1];
                        bitmap2[j][lineIndex2 + 1] = bitmap1[j + y][lineIndex1 + 1];
                        bitmap2[j][lineIndex2 + 2] = bitmap1[j + y][lineIndex1 + 2];
                        bitmap2[j][lineIndex2 + 3] = 255; //alpha
                    }
                }
            }

            return surface;
        }

        internal override void SortCommand(System.IO.Stream targetStream, int[] finWidth, int[] blockSize)
        {
            // Writes Height rows of Width·3 bytes, each a swapped copy. The start position goes
            // into finWidth[i] and the length into blockSize[i]; the bitmap is not modified.
            int lineSize = Width * 3;
            byte temp;
            byte[] line = new byte[lineSize];
            byte[][] bitmap = Bitmap;

            for (int i = 0; i < Height; i++)
            {
                Buffer.BlockCopy(bitmap[i], 0, line, 0, lineSize);

                for (int j = 0; j < line.Length; j += 3)
                {
                    temp = line[j + 2];
                    line[j + 2] = line[j];
                    line[j] = temp;
                }

                finWidth[i] = (int)targetStream.Position;
                targetStream.Write(line, 0, lineSize);
                blockSize[i] = lineSize;
            }
        }

        internal override void RegisterTreeNode(System.IO.Stream targetStream, TiffCompression compression, int[] stripOffsets, int[] stripByteCounts)
        {
            // Swaps bytes 0 and 2 of the first Bounds.Width pixels in each of Bounds.Height rows
            // in place before encoding. The loop at the end repeats the swap to restore the prior
            // order, so an exception during encoding leaves the rows swapped.
            int vecSize = Bounds.Width * 3;
            int blockHeight = Bounds.Height;
            long length;
            byte[][] it = Bitmap;
            byte tmp;

            for (int i = 0; i < blockHeight; i++)
            {
                for (int j = 0; j < vecSize; j += 3)
                {
                    tmp = it[i][j];
                    it[i][j] = it[i][j + 2];
                    it[i][j + 2] = tmp;
                }
            }

            // Each row is encoded on its own, so every strip is a single row and stripOffsets and
            // stripByteCounts need Bounds.Height entries. For compression value 32946,
            // Filter.FlateEncode's returned length becomes the byte count and the stream is moved
            // to the end of that strip. Any other value uses LzwFilter and measures the strip from
            // the stream position.
            if ((int)compression == 32946)
            {
                for (int i = 0; i < blockHeight; i++)
                {
                    stripOffsets[i] = (int)targetStream.Position;
                    MemoryStream stream = new MemoryStream(it[i]);
                    length = Filter.FlateEncode(stream, targetStream);
                    targetStream.Position = stripOffsets[i] + length;
                    stripByteCounts[i] = (int)length;
                }
            }
            else
            {
                for (int i = 0; i < blockHeight; i++)
                {
                    stripOffsets[i] = (int)targetStream.Position;
                    MemoryStream stream = new MemoryStream(it[i]);
                    LzwFilter filter = new LzwFilter(new PdfCosDictionary());
                    filter.Encode(stream, targetStream);
                    stripByteCounts[i] = (int)(targetStream.Position - stripOffsets[i]);
                }
            }

            for (int i = 0; i < blockHeight; i++)
            {
                for (int j = 0; j < vecSize; j += 3)
                {
                    tmp = it[i][j];
                    it[i][j] = it[i][j + 2];
                    it[i][j + 2] = tmp;
                }
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies row y, which is Bounds.Width·3 bytes, into buffer at offset. It then swaps
            // bytes 0 and 2 of each pixel in the buffer and leaves the bitmap unchanged.
            int rowSize = Bounds.Width * 3;
            byte[][] bitmap = Bitmap;
            Buffer.BlockCopy(bitmap[y], 0, buffer, offset, rowSize);

            int i, vecSize = rowSize + offset;
            byte temp;

            for (i = offset; i < vecSize; i += 3)
            {
                temp = buffer[i + 2];
                buffer[i + 2] = buffer[i];
                buffer[i] = temp;
            }
        }

        #endregion Methods

        #endregion Methods
    }

    #endregion PdfBgrStripRenderingSurface
}
