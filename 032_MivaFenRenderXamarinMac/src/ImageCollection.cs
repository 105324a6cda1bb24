/*
 * Unpacks 1-, 2-, 4- or 8-bit samples from a packed row buffer, reading the most significant bits
 * first, with each row padded to a whole byte. ShowReference returns one sample, and ClearEmulator
 * copies a w by h block into a byte array. Both clamp coordinates against messageEnabled and
 * sessionCollection, so a read past an edge repeats the edge sample.
 */
using System;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ImageCollection : NetworkCollection
    {
        private Int32 mask;
        private Int32 pixelsPerByte;  // Components per byte
        private Int32 bytesPerRow;
        private Int32 bitsPerComponent;

        internal ImageCollection(PdfVisualImage image, MethodSettings previousMapper, DiskProvider filter, Byte[] palette, Byte alpha) 
            : base(image, previousMapper, filter, palette, alpha)
        {
            format = 1;
            bitsPerComponent = image.BitsPerComponent;  // pixel size
            pixelsPerByte = 8 / bitsPerComponent;

            // Row length rounds up to whole bytes; for example a 10-pixel row at 1 bit needs (10 +
            // 7) >> 3 = 2 bytes.
            switch (bitsPerComponent)
            {
                case 1: this.mask = 1;
                    this.bytesPerRow = (messageEnabled + 7) >> 3;
                    break;
                case 2: this.mask = 3;
                    this.bytesPerRow = (messageEnabled + 3) >> 2;
                    break;
                case 4: this.mask = 15;
                    this.bytesPerRow = (messageEnabled + 1) >> 1;
                    break;
                // For 8 bits, each pixel takes one byte of the row.
                default: this.mask = 255;
                    this.bytesPerRow = messageEnabled;
                    break;
            }
        }

        internal override Int32 ShowReference(Int32 x, Int32 y)
        {
            if (x < 0)
                x = 0;
            if (x >= messageEnabled)
                x = messageEnabled - 1;
            if (y < 0)
                y = 0;
            if (y >= sessionCollection)
                y = sessionCollection - 1;
            // Example at 2 bits per sample: x = 5 sits in byte 1 of the row at slot 1, so the
            // shift is (3 - 1) * 2 = 4 and the result is (byte >> 4) & 3.
            var idx = y * bytesPerRow + x / pixelsPerByte;
            var subIdx = x % pixelsPerByte;
            var shiftPos = ((pixelsPerByte - 1) - subIdx) * bitsPerComponent;
            return (fontHeader[idx] >> shiftPos) & mask;
        }

        /// <summary>
        /// Writes row-major into pixels at y * w + x, so pixels must hold at least w * h entries.
        /// Starting coordinates may be negative or past the image; in that case the nearest edge
        /// sample is copied.
        /// </summary>
        internal override void ClearEmulator(Int32 startingX, Int32 startingY, Int32 w, Int32 h, Byte[] pixels)
        {
            Int32 x, y;

            Int32 xStartOffset;
            Int32 rowOffset;
            Int32 xIndex;
            Int32 xSubIndex;
            Int32 shiftPos;

            for (y = 0; y < h; ++y)
            {
                rowOffset = startingY + y;
                if (rowOffset < 0)
                    rowOffset = 0;
                if (rowOffset >= sessionCollection)
                    rowOffset = sessionCollection - 1;

                for (x = 0; x < w; ++x)
                {
                    xStartOffset = startingX + x;
                    if (xStartOffset < 0)
                        xStartOffset = 0;
                    if (xStartOffset >= messageEnabled)
                        xStartOffset = messageEnabled - 1;

                    xIndex = rowOffset * this.bytesPerRow + xStartOffset / this.pixelsPerByte;
                    xSubIndex = xStartOffset % this.pixelsPerByte;
                    shiftPos = ((this.pixelsPerByte - 1) - xSubIndex) * this.bitsPerComponent;
                    pixels[y * w + x] = (Byte)((this.fontHeader[xIndex] >> shiftPos) & this.mask);
                }
            }
        }
    }
}
