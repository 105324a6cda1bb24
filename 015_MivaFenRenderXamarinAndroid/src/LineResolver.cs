/*
 * Extracts palette indices from the image's first strip for TemplateAttribute's palette sampling,
 * packed 1, 2 or 4 bits per pixel, or one byte per pixel for any other depth. The constructor
 * derives the mask, pixels per byte and row stride that IncreaseDialog relies on.
 */
using MivaFen.Core.Postscript;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Common.Arithmetics;

namespace MivaFen.Render.Xamarin.Android
{
    internal class LineResolver : TemplateAttribute
    {
        private int mask, pixelsPerByte;
        private int bytesPerRow, bitsPerComponent;

        #region Constructors

        internal LineResolver(PdfVisualImage image, MethodStack stack, byte[] palette, byte alpha)
        : base(image, stack, palette, alpha)
        {
            sessionCollection = 1;
            bitsPerComponent = image.BitsPerComponent;
            this.pixelsPerByte = 8 / bitsPerComponent;
            switch (bitsPerComponent)
            {
                case 1:
                    {
                        this.mask = 0x01;
                        // Rows are padded to whole bytes, so a 10-pixel row at 1 bit needs (10 +
                        // 7) / 8 = 2 bytes.
                        this.bytesPerRow = (image.Width + 7) / 8;
                        break;
                    }
                case 2:
                    {
                        this.mask = 0x03;
                        this.bytesPerRow = (image.Width + 3) / 4;
                        break;
                    }
                case 4:
                    {
                        this.mask = 0x0f;
                        this.bytesPerRow = (image.Width + 1) / 2;
                        break;
                    }
                default:
                    {
                        // One byte per index, so the row stride equals the width.
                        this.bytesPerRow = image.Width;
                        this.mask = 0xff; break;
                    }
            }
        }

        #endregion

        internal override int IncreaseDialog(int column, int row)
        {
            byte[] dr = (lastHandler.ImageStream as PdfImageStream).Strips[0];
            // The leftmost pixels sit in the high bits. At 2 bits, column 5 is byte 1 of the row
            // with j = 1 and shift (4 - 1 - 1) * 2 = 4, so the result is (byte >> 4) & 0x03.
            int i = row * bytesPerRow + column / this.pixelsPerByte;
            int j = column % this.pixelsPerByte;
            int k = (this.pixelsPerByte - 1 - j) * bitsPerComponent;
            return ((dr[i] >> k) & this.mask);
        }
    }
}
