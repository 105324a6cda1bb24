/*
 * Applies a constant opacity to an image stream by creating or rewriting its soft mask. Without an
 * SMask, it attaches a new 8-bit DeviceGray, Flate-compressed mask of width × height bytes, each
 * set to 255 × opacity rounded. With an existing SMask, its decoded bytes are rewritten so that
 * nonzero bytes take the opacity value and zero bytes stay zero, and the result is recompressed.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics.Images;

namespace MivaFen.Xamarin.iOS
{
    internal class DomainEventArgs
    {
        internal static void PrintTeltanex(PdfCosStream image, double opacity)
        {
            // Width and height default to 0 when absent, which gives an empty mask.
            int w = image.TestBookmark(PaneToken.SplitClient(25679), 0);
            int h = image.TestBookmark(PaneToken.SplitClient(25692), 0);
            PdfCosStream smask = image[PdfNames.SMask] as PdfCosStream;

            if (smask == null)
            {
                PdfBlockStream maskStream = new PdfBlockStream();

                for (int i = 0; i < w * h; i++)
                {
                    // Adding 0.5 before the cast to byte rounds to the nearest value, so opacity
                    // 0.5 gives 128.
                    maskStream.WriteByte((byte)(255 * opacity + 0.5));
                }
                
                smask = new PdfCosStream();
                
                smask[PdfNames.Width] = new PdfCosNumber(w);
                smask[PdfNames.Height] = new PdfCosNumber(h);
                smask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                smask[PdfNames.Filter] = PdfNames.FlateDecode;
                smask[PdfNames.Subtype] = PdfNames.Image;
                smask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                smask.InternalStream = Filter.OpenAddin(maskStream);
                smask[PdfNames.Length] = new PdfCosNumber(smask.Stream.Length);
                
                image[PdfNames.SMask] = smask;
            }
            else
            {
                PdfStream maskStream = smask.DecodedStream;

                var fillValue = (byte)(255 * opacity + 0.5);
                
                for (int i = 0; i < maskStream.Length; i++)
                {
                    if (maskStream.Peek() != 0)
                    {
                        maskStream.WriteByte(fillValue);
                    }
                    else
                    {
                        maskStream.WriteByte(0);
                    }
                }
                            
                // The rewritten bytes are compressed again, and Length is updated to the new
                // encoded size.
                smask.InternalStream = Filter.OpenAddin(maskStream);
                smask[PdfNames.Length] = new PdfCosNumber(smask.Stream.Length);
            }
        }
    }
}
