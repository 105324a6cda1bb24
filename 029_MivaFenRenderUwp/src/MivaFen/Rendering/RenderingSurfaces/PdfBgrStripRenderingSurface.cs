/*
 * Holds a strip bitmap of three bytes per pixel with no alpha, and converts it for output.
 * PostProcess swaps bytes 0 and 2 of every pixel in place, and the TIFF writers and
 * ReadProcessedImageLine apply the same swap to the bytes they emit. The compressed writer swaps
 * the stored rows itself, encodes them, and then swaps them back, so the rows end in their prior
 * order. CreateRenderers hands out worker entries bound to this surface, and
 * CreateCompatibleSurface copies regions into a four-byte surface with alpha added.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Render.Uwp;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfBgrStripRenderingSurface : PdfStripRenderingSurface<byte>
    {
        public PdfBgrStripRenderingSurface(int width, int height) :
            this(0, 0, width, height)
        {
        }

        public PdfBgrStripRenderingSurface() :
            this(0, 0, 0, 0)
        {
        }

        internal PdfBgrStripRenderingSurface(int x, int y, int width, int height) :
            this(null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfBgrStripRenderingSurface(byte[][] bitmap, int x, int y, int width, int height) :
            base(bitmap, x, y, width, height)
        {
            type = PdfRenderingSurfaceType.BgrByte;
            pixelSize = 3;

            if (bitmap == null)
            {
                AllocateBitmap(x, y, width, height);
            }

            hasAlphaChannel = false;
            channelCount = 3;
        }

        /// <summary>
        /// Creates x PdfRgbStripRenderingWorkerThreadInfo entries, each bound to this surface.
        /// </summary>
        internal override void CreateRenderers(int x)
        {
            // Replaces any earlier renderers array; with x = 0 the array is empty.
            renderers = new PdfRgbStripRenderingWorkerThreadInfo[x];
            for (int i = 0; i < x; i++)
            {
                renderers[i] = new PdfRgbStripRenderingWorkerThreadInfo(this);
            }
        }

        internal override void AllocateBitmap(int x, int y, int width, int height)
        {
            base.AllocateBitmap(x, y, width, height);
        }

        /// <summary>
        /// Writes r, g and b at each three-byte step and ignores a, because the layout has no
        /// alpha. Each row length must be a multiple of 3.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            foreach (byte[] line in Bitmap)
            {
                for (int i = 0; i < line.Length;)
                {
                    line[i] = r;
                    line[i + 1] = g;
                    line[i + 2] = b;

                    i += 3;
                }
            }
        }

        /// <summary>
        /// Swaps bytes 0 and 2 of every pixel, so [r g b] becomes [b g r]. Running it twice
        /// restores the original order.
        /// </summary>
        internal override void PostProcess()
        {
            byte r;

            foreach (byte[] line in Bitmap)
            {
                for (int i = 0; i < line.Length; i += 3)
                {
                    r = line[i + 2];
                    line[i + 2] = line[i];
                    line[i] = r;
                }
            }
        }

        /// <summary>
        /// Reuse needs at least y rows and a first row of at least 3 * x bytes, for example 300
        /// bytes for x = 100.
        /// </summary>
        internal override bool CanReuseBuffer(int x, int y)
        {
            byte[][] bitmap = Bitmap;
            return !(bitmap.Length < y || bitmap[0].Length < x * pixelSize);
        }

        /// <summary>
        /// Returns a PdfRgbaStripRenderingSurface&lt;byte&gt;, not a surface of this type, so the
        /// copy carries alpha. Each copied pixel keeps its three bytes in stored order and gets 255
        /// as its fourth byte.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var bitmap = new PdfRgbaStripRenderingSurface<byte>(x, y, width, height);

            if (copyData)
            {
                int sourceIndex = 0;
                int destinationIndex = 0;

                var sourceBitmap = Bitmap;
                var destinationBitmap = bitmap.Bitmap;

                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        // x and y are page coordinates; subtracting Bounds.X1 and Y1 turns them
                        // into indexes into this bitmap.
                        sourceIndex = 3 * (j + x - Bounds.X1);
                        // Destination pixels are four bytes wide, so pixel j starts at 4 * j while
                        // its source starts at 3 * (j + x - Bounds.X1). For example, j = 2, x = 5
                        // and Bounds.X1 = 0 read from byte 21 and write to byte 8.
                        destinationIndex = 4 * j;

                        destinationBitmap[i][destinationIndex] = sourceBitmap[i + y - Bounds.Y1][sourceIndex];
                        destinationBitmap[i][destinationIndex + 1] = sourceBitmap[i + y - Bounds.Y1][sourceIndex + 1];
                        destinationBitmap[i][destinationIndex + 2] = sourceBitmap[i + y - Bounds.Y1][sourceIndex + 2];
                        destinationBitmap[i][destinationIndex + 3] = 255;
                    }
                }
            }

            return bitmap;
        }

        /// <summary>
        /// Writes each row uncompressed through a copy buffer that has bytes 0 and 2 swapped, so
        /// the stored bitmap is not touched. Each row's stream position and byte count are
        /// recorded.
        /// </summary>
        internal override void WriteTiffStrips(Stream outputStream, int[] lineOffsets, int[] lineLengths)
        {
            int width = Width * 3;
            byte temp;
            var buffer = new byte[width];

            var bitmap = Bitmap;
            for (int y = 0; y < Height; y++)
            {
                Buffer.BlockCopy(bitmap[y], 0, buffer, 0, width);

                for (int x = 0; x < buffer.Length; x += 3)
                {
                    temp = buffer[x + 2];
                    buffer[x + 2] = buffer[x];
                    buffer[x] = temp;
                }

                lineOffsets[y] = (int)outputStream.Position;
                outputStream.Write(buffer, 0, width);
                lineLengths[y] = width;
            }
        }

        /// <summary>
        /// Compresses one strip per row, using Filter.FlateEncode for Zip and LZW for any other
        /// compression value. The encoders read the bitmap rows directly, so the swap is done in
        /// place first and undone after all rows are written.
        /// </summary>
        internal override void WriteCompressedTiffStrips(Stream outputStream, TiffCompression compression, int[] stripOffsets, int[] stripByteCounts)
        {
            int width = Bounds.Width * 3;
            int height = Bounds.Height;
            var bitmap = Bitmap;
            byte temp;
            long compressedLength;

            for (int y = 0; y < height; y++)
            {
                for (int i = 0; i < width; i += 3)
                {
                    temp = bitmap[y][i];
                    bitmap[y][i] = bitmap[y][i + 2];
                    bitmap[y][i + 2] = temp;
                }
            }

            if (compression == TiffCompression.Zip)
            {
                for (int i = 0; i < height; i++)
                {
                    stripOffsets[i] = (int)outputStream.Position;
                    compressedLength = Filter.FlateEncode(new MemoryStream(bitmap[i]), outputStream);
                    // Positions the stream at the strip offset plus the returned length, so the
                    // next strip starts right after this strip's compressed bytes.
                    outputStream.Position = stripOffsets[i] + compressedLength;
                    stripByteCounts[i] = (int)compressedLength;
                }
            }
            else
            {
                for (int i = 0; i < height; i++)
                {
                    stripOffsets[i] = (int)outputStream.Position;
                    var stream = new MemoryStream(bitmap[i]);
                    new LzwFilter(new PdfCosDictionary()).Encode(stream, outputStream);
                    // For LZW, the byte count is how far the stream moved during encoding.
                    stripByteCounts[i] = (int)(outputStream.Position - stripOffsets[i]);
                }
            }

            for (int y = 0; y < height; y++)
            {
                for (int i = 0; i < width; i += 3)
                {
                    temp = bitmap[y][i];
                    bitmap[y][i] = bitmap[y][i + 2];
                    bitmap[y][i + 2] = temp;
                }
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies Bounds.Width * 3 bytes of row y and swaps bytes 0 and 2, matching
            // WriteTiffStrips. count is not read.
            int width = Bounds.Width * 3;
            Buffer.BlockCopy(Bitmap[y], 0, buffer, offset, width);

            byte temp;
            for (int i = offset; i < width + offset; i += 3)
            {
                temp = buffer[i + 2];
                buffer[i + 2] = buffer[i];
                buffer[i] = temp;
            }
        }
    }
}
