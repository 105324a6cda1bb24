/*
 * Reads palette indices packed at 1, 2, 4 or 8 bits per sample for the interpolation loop in
 * ServerQueue. The constructor derives the sample mask, samples per byte and bytes per row from
 * the bit depth. InsertDockingPane then uses those values to locate one sample by column and
 * stored row.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class FileHelper : ServerQueue
    {
        private int versionAvailable;

        private int previousCancel;

        private int valuesID;

        private int currentCaption;

        internal FileHelper(PdfVisualImage pdfImage, DriveDesigner resizer, byte[] wName, byte alpha)
            : base(pdfImage, resizer, wName, alpha)
        {
            dataInitialized = 1;
            currentCaption = pdfImage.BitsPerComponent;
            // Samples per byte. Rows are padded to whole bytes, so a 10-pixel row at 2 bits takes
            // (10 + 3) / 4 = 3 bytes.
            previousCancel = 8 / currentCaption;
            switch (currentCaption)
            {
                case 1:
                    versionAvailable = 1;
                    valuesID = (pdfImage.Width + 7) / 8;
                    break;
                case 2:
                    versionAvailable = 3;
                    valuesID = (pdfImage.Width + 3) / 4;
                    break;
                case 4:
                    versionAvailable = 15;
                    valuesID = (pdfImage.Width + 1) / 2;
                    break;
                default:
                    // One byte per sample, so a row spans Width bytes.
                    versionAvailable = 255;
                    valuesID = pdfImage.Width;
                    break;
            }
        }

        /// <summary>
        /// The parameters shadow the fields of the same names: versionAvailable is the column and
        /// previousCancel is the row, while this. reaches the mask and the samples per byte.
        /// </summary>
        internal override int InsertDockingPane(int versionAvailable, int previousCancel)
        {
            byte[] array = ((PdfImageStream)handlerHeader.ImageStream).Strips[0];
            // The first sample in a byte sits in its high bits. At 2 bits, column 5 is in byte 1
            // of the row, slot 1, and is shifted right by (4 - 1 - 1) * 2 = 4.
            int num = previousCancel * valuesID + versionAvailable / this.previousCancel;
            int num2 = versionAvailable % this.previousCancel;
            int num3 = (this.previousCancel - 1 - num2) * currentCaption;
            return (array[num] >> num3) & this.versionAvailable;
        }
    }
}
