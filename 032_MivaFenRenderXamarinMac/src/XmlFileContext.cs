/*
 * Feeds 1-, 2-, 4- or 8-bit packed palette indexes to MenuItemService's bilinear sampler,
 * unpacking the most significant bits of each byte first.
 */
using System;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class XmlFileContext : MenuItemService
    {
        private Int32 mask;
        private Int32 pixelsPerByte;  // Components per byte
        private Int32 bytesPerRow;
        private Int32 bitsPerComponent;

        internal XmlFileContext(PdfVisualImage image, MethodSettings previousMapper, Byte[] palette, Byte alpha) 
            : base(image, previousMapper, palette, alpha)
        {
            format = 1;

            bitsPerComponent = image.BitsPerComponent;  // pixel size
            pixelsPerByte = 8 / bitsPerComponent;
            switch (bitsPerComponent)
            {
                case 1:
                    this.mask = 1;
                    // Rows are padded to whole bytes, so a 5-pixel row at 2 bits takes (5 + 3) >>
                    // 2 = 2 bytes.
                    this.bytesPerRow = (image.Width + 7) >> 3;
                    break;
                case 2:
                    this.mask = 3;
                    this.bytesPerRow = (image.Width + 3) >> 2;
                    break;
                case 4:
                    this.mask = 15;
                    this.bytesPerRow = (image.Width + 1) >> 1;
                    break;
                default:
                    this.mask = 255;
                    this.bytesPerRow = image.Width;
                    break;
            }
        }

        /// <summary>
        /// No clamping here, because MenuItemService.CheckForm clamps x and y to the image before
        /// calling, and the strip is fetched anew on each call. Example at 4 bits: x = 3 is the low
        /// nibble of row byte 1, shift 0.
        /// </summary>
        internal override Int32 ShowReference(Int32 x, Int32 y)
        {
            Byte[] fontHeader = (valuesInstance.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
            Int32 index = y * bytesPerRow + x / pixelsPerByte;
            Int32 subIndex = x % pixelsPerByte;
            Int32 shiftPos = ((pixelsPerByte - 1) - subIndex) * bitsPerComponent;
            return (fontHeader[index] >> shiftPos) & mask;
        }
    }
}
