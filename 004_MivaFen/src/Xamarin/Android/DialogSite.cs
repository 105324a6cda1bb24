/*
 * Gives an image stream a uniform opacity by writing its soft mask. When the image has no soft
 * mask, a grayscale mask with one byte per pixel is built and attached. When one exists, its
 * decoded bytes are rewritten so that every nonzero value becomes the opacity level. Either way,
 * the result is encoded through Filter.ReplaceWindow and its Length entry is refreshed.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.Android
{
	class DialogSite
    {
        internal static void CopyBitmap (PdfCosStream imageStream,
            double opacity)
        {
            // Width and height are read as integers, and their product sets how many mask bytes
            // are written.
            Int32 width = (imageStream.DeployDrive(ViewQueue.UnregisterIcon (24710), (
                PdfNumberType.Integer)));
            Int32 height = (imageStream.DeployDrive(ViewQueue.UnregisterIcon (24723), (
                PdfNumberType.Integer)));

            PdfCosStream softMask = ((imageStream[PdfNames.SMask] as PdfCosStream));

            Int32 index;
            if (softMask == null)
            {
                PdfBlockStream maskData = (new PdfBlockStream());

                for (index = 0; index < width * height; index++)
                {
                    // Opacity is scaled to the 0–255 range and rounded by adding 0.5 before the
                    // cast, so 0.5 gives 128 and 1.0 gives 255.
                    maskData.WriteByte((byte)(255 * opacity + 0.5));
                }

                softMask = new PdfCosStream();

                softMask[PdfNames.Width] = (new PdfCosNumber(width));
                softMask[PdfNames.Height] = (new PdfCosNumber(height));
                softMask[PdfNames.BitsPerComponent] = (new PdfCosNumber(8));
                softMask[PdfNames.Filter] = (PdfNames.FlateDecode);
                softMask[PdfNames.Subtype] = (PdfNames.Image);
                softMask[PdfNames.ColorSpace] = (PdfNames.DeviceGray);

                softMask.InternalStream = (Filter.ReplaceWindow(maskData));
                // Length is read from the stream after encoding, so it records the encoded size
                // rather than width times height.
                softMask[PdfNames.Length] = (new PdfCosNumber(softMask.Stream.Length));

                imageStream[PdfNames.SMask] = (softMask);
            }
            else
            {
                PdfStream decodedData = (softMask.DecodedStream);
                byte alpha = ((byte)(255 * opacity + 0.5));

                for (int i = 0; i < decodedData.Length; i++)
                {
                    // Zero bytes stay fully transparent, and every other value is replaced by the
                    // single alpha level, so earlier gradations are flattened.
                    if (decodedData.Peek() != 0)
                    {
                        decodedData.WriteByte(alpha);
                    }
                    else
                    {
                        decodedData.WriteByte(0);
                    }
                }

                softMask.InternalStream = (Filter.ReplaceWindow(decodedData));
                softMask[PdfNames.Length] = (new PdfCosNumber(softMask.Stream.Length));
            }
        }
	}
}
