/*
 * Keeps a one-bit-per-pixel image with each row packed into (width + 7) >> 3 bytes, and writes it
 * either raw or as one CCITT-encoded strip per row. Allocation, BitmapLength, CanReuseBuffer,
 * WriteRaw and ReadProcessedImageLine all use that same stride. A binarization filter, a
 * Floyd–Steinberg dithering filter by default, is kept in a field and exposed through
 * BinarizationFilter.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Render.Uwp;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Imaging;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfBlackWhiteStripRenderingSurface : PdfStripRenderingSurface<byte>
    {
        private PdfBinarizationFilter binarizationFilter;

        public PdfBlackWhiteStripRenderingSurface(int width, int height) :
            this(0, 0, width, height)
        {
        }

        public PdfBlackWhiteStripRenderingSurface() :
            this(0, 0, 0, 0)
        {
        }

        internal PdfBlackWhiteStripRenderingSurface(int x, int y, int width, int height) :
            this(null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfBlackWhiteStripRenderingSurface(byte[][] bitmap, int x, int y, int width, int height) :
            base(bitmap, x, y, width, height)
        {
            type = PdfRenderingSurfaceType.BlackWhite;
            pixelSize = 1;
            binarizationFilter = new PdfFloydSteinbergDitheringFilter();

            if (bitmap == null)
            {
                AllocateBitmap(x, y, width, height);
            }

            hasAlphaChannel = false;
            channelCount = 1;
        }

        /// <summary>
        /// Counts packed bytes, not pixels: a surface 10 pixels wide and 3 rows high uses 2 bytes
        /// per row, so 6 bytes in all.
        /// </summary>
        internal override long BitmapLength
        {
            get
            {
                return ((Bounds.Width + 7) >> 3) * Bounds.Height;
            }
        }

        public PdfBinarizationFilter BinarizationFilter
        {
            get
            {
                return binarizationFilter;
            }

            set
            {
                // Null is rejected so a filter is always set; AllocateBitmap installs the default.
                if (value == null)
                {
                    throw new ArgumentNullException("BinarizationFilter");
                }

                binarizationFilter = value;
            }
        }

        /// <summary>
        /// Does not call the base. It builds the packed rows itself and resets the type, flags and
        /// Bounds. It also replaces any filter set through BinarizationFilter with a new default,
        /// so a custom filter must be set again after reallocation. With width 10, each row is 2
        /// bytes.
        /// </summary>
        internal override void AllocateBitmap(int x, int y, int width, int height)
        {
            hasAlphaChannel = false;
            binarizationFilter = new PdfFloydSteinbergDitheringFilter();
            var stride = (width + 7) >> 3;
            var temp = new byte[height][];
            for (int i = 0; i < height; i++)
            {
                temp[i] = new byte[stride];
            }

            bitmap = temp;
            channelCount = 1;
            type = PdfRenderingSurfaceType.BlackWhite;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        /// <summary>
        /// Any nonzero red, green or blue gives 255, which sets all eight pixels in each byte; only
        /// pure black clears to 0. Alpha is ignored.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            byte value = (byte)((r == 0 && b == 0 && g == 0) ? 0 : 255);
            foreach (byte[] line in Bitmap)
            {
                for (int i = 0; i < line.Length; i += pixelSize)
                {
                    line[i] = value;
                }
            }
        }

        internal override bool CanReuseBuffer(int x, int y)
        {
            byte[][] bitmap = Bitmap;
            int stride = (x + 7) >> 3;
            // For this layout the check is on the row stride of x.
            return !(bitmap.Length < y || bitmap[0].Length < stride);
        }

        /// <summary>
        /// Writes stride bytes from each of the Height rows, back to back, with nothing added
        /// between rows.
        /// </summary>
        internal override void WriteRaw(Stream outputStream)
        {
            byte[][] bitmap = Bitmap;
            int stride = (Width + 7) >> 3;

            for (int i = 0; i < Height; i++)
            {
                outputStream.Write(bitmap[i], 0, stride);
            }
        }

        internal override RenderingSurfaceStream CreateStream()
        {
            return new PdfStripMemoryStream(this);
        }

        /// <summary>
        /// Each row is CCITT-encoded on its own as an image Width pixels wide and 1 row high. Its
        /// encoded length is recorded, and the data is written at the recorded offset.
        /// </summary>
        internal override void WriteTiffStrips(Stream outputStream, int[] lineOffsets, int[] lineLengths)
        {
            byte[][] bitmap = Bitmap;

            for (int y = 0; y < Height; y++)
            {
                lineOffsets[y] = (int)outputStream.Position;

                var inputStream = new MemoryStream(bitmap[y]);
                var compressedData = new CcittEncoder(Width, 1, inputStream, true).Encode() as PdfBlockStream;
                lineLengths[y] = (int)compressedData.Length;
                compressedData.WriteTo(outputStream);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies row y as stored, still packed and with no reordering. count is not read.
            int width = (Bounds.Width + 7) >> 3;
            Buffer.BlockCopy(Bitmap[y], 0, buffer, offset, width);
        }
    }
}
