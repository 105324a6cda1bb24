/*
 * Unpacks palette indices stored at 1, 2, 4 or 8 bits per sample, using the same arithmetic as
 * FileHelper but deriving from ConfigStream. The constructor turns the bit depth into a mask, a
 * count of samples per byte and a row length in bytes. InsertDockingPane uses those values to pull
 * out one index.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class NetworkEditor : ConfigStream
    {
        private int versionAvailable;

        private int previousCancel;

        private int valuesID;

        private int currentCaption;

        internal NetworkEditor(PdfVisualImage pdfImage, DriveDesigner resizer, byte[] wName, byte alpha)
            : base(pdfImage, resizer, wName, alpha)
        {
            dataInitialized = 1;
            currentCaption = pdfImage.BitsPerComponent;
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
                    versionAvailable = 255;
                    valuesID = pdfImage.Width;
                    break;
            }
        }

        /// <summary>
        /// The parameters shadow the fields: versionAvailable is the column and previousCancel is
        /// the stored row. The byte is shifted so the wanted sample lands in the low bits; at 4
        /// bits, column 3 reads byte 1 of the row with a shift of (2 - 1 - 1) * 4 = 0.
        /// </summary>
        internal override int InsertDockingPane(int versionAvailable, int previousCancel)
        {
            byte[] array = ((PdfImageStream)handlerHeader.ImageStream).Strips[0];
            int num = previousCancel * valuesID + versionAvailable / this.previousCancel;
            int num2 = versionAvailable % this.previousCancel;
            int num3 = (this.previousCancel - 1 - num2) * currentCaption;
            return (array[num] >> num3) & this.versionAvailable;
        }
    }
}
