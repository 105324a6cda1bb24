/*
 * Applies one opacity to an image stream through its soft mask. When the image has no SMask, a
 * gray 8-bit mask is built with one byte per pixel, all set to the opacity level. When an SMask
 * exists, its decoded bytes are rewritten so nonzero bytes take the opacity level and zero bytes
 * stay zero.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Provides utility methods.
    /// </summary>
    internal class TextFileSettings
    {
        internal static void PublishDevice(PdfCosStream image, double opacity)
        {
            // A missing Width or Height falls back to 0, which makes the new mask empty.
            int width = image.SearchDatabase(TemplateToken.ListMethod(24710), 0);
            int height = image.SearchDatabase(TemplateToken.ListMethod(24723), 0);
            PdfCosStream softMask = (image[PdfNames.SMask] as PdfCosStream);
            if ((softMask == null))
            {
                PdfBlockStream maskData = new PdfBlockStream();
                for (int index = 0; (index < (width * height)); index++)
                {
                    // Example: opacity 0.5 gives 255 × 0.5 + 0.5 = 128, so 128 is written for
                    // every pixel.
                    maskData.WriteByte(((byte)((255 * opacity) + 0.5)));
                }
                softMask = new PdfCosStream();
                softMask[PdfNames.Width] = new PdfCosNumber(width);
                softMask[PdfNames.Height] = new PdfCosNumber(height);
                softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                softMask[PdfNames.Filter] = PdfNames.FlateDecode;
                softMask[PdfNames.Subtype] = PdfNames.Image;
                softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                softMask.InternalStream = Filter.AttachControl(maskData);
                softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);
                image[PdfNames.SMask] = softMask;
            }
            else
            {
                PdfStream decodedMask = softMask.DecodedStream;
                byte alpha = ((byte)((255 * opacity) + 0.5));
                for (int index = 0; (index < decodedMask.Length); index++)
                {
                    // Keeps the mask's zero bytes fully transparent while every other byte is set
                    // to the single opacity level.
                    if ((decodedMask.Peek() != 0))
                    {
                        decodedMask.WriteByte(alpha);
                    }
                    else
                    {
                        decodedMask.WriteByte(0);
                    }
                }
                softMask.InternalStream = Filter.AttachControl(decodedMask);
                // Length is reset after AttachControl, because the stored stream differs from the
                // decoded bytes that were rewritten.
                softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);
            }
        }
    }
}
