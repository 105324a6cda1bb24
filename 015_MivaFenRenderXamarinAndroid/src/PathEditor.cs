/*
 * Unpacks samples from packed image rows, where one byte holds eight, four or two samples of 1, 2
 * or 4 bits, or one sample at any other depth, and hands them back one value at a time. The
 * constructor works out the per-byte layout from the image's bits per component. EditForm reads a
 * single sample and AttachServer copies a rectangle of samples, and both use the same index and
 * shift arithmetic on windowCache. Coordinates outside the image are clamped to its nearest edge.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Reads 1 bit, 2 bit, or 4 bit PDF images as Android bitmap.
    /// </summary>
    internal class PathEditor :
        EmulatorSerializer
    {
        /// <summary>
        /// Initializes a new instance of the PathEditor class.
        /// </summary>
        /// <param name="pdfImage">PdfImage.</param>
        /// <param name="colorConverter">color converter.</param>
        /// <param name="pdfRenderer">PDF renderer.</param>
        /// <param name="imageData">image data.</param>
        /// <param name="transparencyMask">transparency mask.</param>
        internal PathEditor(Pdf.Content.PdfVisualImage pdfImage, FormConverter colorConverter, PathResolver pdfRenderer, System.Byte[] imageData, System.Byte transparencyMask) :
            base(pdfImage, colorConverter, pdfRenderer, imageData, transparencyMask)
        {
            sessionMap = 1;

            // Rows are padded to whole bytes, so bytesPerRow rounds the column count in
            // parentSyncObject up. For example, 10 columns at 1 bit give (10 + 7) / 8 = 2 bytes.
            bitsPerComponent = pdfImage.BitsPerComponent;
            switch (bitsPerComponent)
            {
                case 1:
                    pixelsPerByte = 8;
                    mask = 1;
                    bytesPerRow = ((parentSyncObject + 7) / 8);
                    break;
                case 2:
                    pixelsPerByte = 4;
                    mask = 3;
                    bytesPerRow = ((parentSyncObject + 3) / 4);
                    break;
                case 4:
                    pixelsPerByte = 2;
                    mask = 15;
                    bytesPerRow = ((parentSyncObject + 1) / 2);
                    break;
                // Any other depth is read as one byte per sample, with the whole byte as the
                // value.
                default:
                    pixelsPerByte = 1;
                    mask = 255;
                    bytesPerRow = parentSyncObject;
                    break;
            }
        }

        internal override System.Int32 EditForm(System.Int32 x, System.Int32 y)
        {
            // Out-of-range coordinates are clamped rather than rejected, so a read past an edge
            // returns the edge sample.
            if (x < 0)
            {
                x = 0;
            }
            if (x >= parentSyncObject)
            {
                x = parentSyncObject - 1;
            }
            if (y < 0)
            {
                y = 0;
            }
            if (y >= currentValues)
            {
                y = currentValues - 1;
            }

            int byteIndex;
            int pixelIndex;
            int shift;

            byteIndex = y * bytesPerRow + x / pixelsPerByte;
            // Packed data shorter than the dimensions imply is not an error here; any sample
            // beyond its end reads as 0.
            if (byteIndex < 0 || byteIndex >= windowCache.Length)
            {
                return 0;
            }
            pixelIndex = x % pixelsPerByte;
            // Samples are packed from the most significant bits down. For example, at 2 bits, x =
            // 5 gives pixelIndex 1 and shift (4 - 1 - 1) * 2 = 4, so the value is bits 5..4 of the
            // row's second byte.
            shift = (pixelsPerByte - 1 - pixelIndex) * bitsPerComponent;
            return (windowCache[byteIndex] >> shift) & mask;
        }

        /// <summary>
        /// Writes one sample per byte into buffer in row-major order at index j * width + i, so
        /// buffer needs at least width * height bytes. Each position is clamped and extracted the
        /// same way as in EditForm.
        /// </summary>
        internal override void AttachServer(System.Int32 x, System.Int32 y, System.Int32 width, System.Int32 height, System.Byte[] buffer)
        {
            int shift;

            int byteIndex;
            int row;
            int column;

            int j;
            int i;
            int pixelIndex;
            for (j = 0; j < height; j++)
            {
                row = y + j;
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= currentValues)
                {
                    row = currentValues - 1;
                }

                for (i = 0; i < width; i++)
                {
                    column = x + i;
                    if (column < 0)
                    {
                        column = 0;
                    }
                    if (column >= parentSyncObject)
                    {
                        column = parentSyncObject - 1;
                    }

                    byteIndex = row * bytesPerRow + column / pixelsPerByte;
                    if (byteIndex < 0 || byteIndex >= windowCache.Length)
                    {
                        buffer[j * width + i] = 0;
                        continue;
                    }
                    pixelIndex = column % pixelsPerByte;
                    shift = (pixelsPerByte - 1 - pixelIndex) * bitsPerComponent;
                    buffer[j * width + i] = (System.Byte)((windowCache[byteIndex] >> shift) & mask);
                }
            }
        }

        /// <summary>
        /// Selects one sample after shifting: 1, 3 or 15 for the packed depths, and 255 otherwise.
        /// </summary>
        private int mask;

        private int pixelsPerByte;

        private int bytesPerRow;

        private int bitsPerComponent;
    }
}
