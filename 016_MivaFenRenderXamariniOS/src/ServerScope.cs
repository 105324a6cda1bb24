/*
 * Reads palette indices packed several to a byte, most significant bits first, from the first
 * strip of the image stream. The constructor derives the index mask, the pixels per byte and the
 * bytes per row from BitsPerComponent. IncreaseSolution then extracts one index for
 * ResourceFactory's bilinear lookup.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ServerScope : ResourceFactory
    {
        private int nameInstance;
        private int queryInstance;
        private int childFont;
        private int rootCaption;

        internal ServerScope(PdfVisualImage nameInstance, MenuSettings queryInstance, byte[] childFont, byte colorEnabled) : base(nameInstance, queryInstance, childFont, colorEnabled)
        {
            lastId = 1;
            rootCaption = nameInstance.BitsPerComponent;
            this.queryInstance = 8 / rootCaption;

            // Rows are padded to whole bytes: at 2 bits and width 10, the mask is 3 and a row
            // takes (10 + 3) / 4 = 3 bytes. Depths other than 1, 2 and 4 read one byte per pixel.
            switch (rootCaption)
            {
                case 1:
                    this.nameInstance = 1;
                    this.childFont = (nameInstance.Width + 7) / 8;
                    break;
                case 2:
                    this.nameInstance = 3;
                    this.childFont = (nameInstance.Width + 3) / 4;
                    break;
                case 4:
                    this.nameInstance = 15;
                    this.childFont = (nameInstance.Width + 1) / 2;
                    break;
                default:
                    this.nameInstance = 255;
                    this.childFont = nameInstance.Width;
                    break;
            }
        }

        internal override int IncreaseSolution(int nameInstance, int queryInstance)
        {
            var idata = (parentKeywords.ImageStream as Pdf.Core.PdfImageStream).Strips[0];
            // Example at 2 bits: column 5 lies in byte 5 / 4 = 1 of its row at position 1, so the
            // byte is shifted right by (4 - 1 - 1) * 2 = 4 and masked with 3.
            var srpos = queryInstance * childFont + nameInstance / this.queryInstance;
            var pxpos = nameInstance % this.queryInstance;
            var thru = (this.queryInstance - 1 - pxpos) * rootCaption;
            return ((idata[srpos] >> thru) & this.nameInstance);
        }
    }
}
