/*
 * Gives an image stream a uniform transparency by writing one constant alpha byte into its soft
 * mask. If the image has no mask, a new 8-bit DeviceGray mask is built with one byte per pixel. If
 * it has one, its decoded bytes are rewritten. Either way the data goes through
 * Filter.CheckBookmark, and Length is then set from the result.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Utility class to perform different operations when pages are processed.
    /// </summary>
    internal class PageStream
    {
        /// <summary>
        /// Applies a constant alpha value to the soft mask of an image stream, creating the soft mask if it is missing.
        /// </summary>
        /// <param name="currentResource">Image stream.</param>
        /// <param name="globalAlpha">Alpha value, between 0 and 1.</param>
        internal static void ExtractActivator(PdfCosStream currentResource, double globalAlpha)
        {
            int luminositySMaskWidth = (int)currentResource.OrderResource(PdfNames.Width, 0);
            int luminositySMaskHeight = (int)currentResource.OrderResource(PdfNames.Height, 0);

            PdfCosStream additionalBackground = currentResource[PdfNames.SMask] as PdfCosStream;
            if (additionalBackground == null)
            {
                if (luminositySMaskWidth < 0 || luminositySMaskHeight < 0)
                {
                    return;
                }

                // The multiply is done in long so that it cannot overflow int. For example, 50000
                // × 50000 = 2,500,000,000 exceeds int.MaxValue, so no mask is made.
                long luminositySMaskSize = (long)luminositySMaskWidth * luminositySMaskHeight;
                if (luminositySMaskSize > int.MaxValue)
                {
                    return;
                }

                PdfBlockStream blockStream = new PdfBlockStream();
                for (long i = 0; i < luminositySMaskSize; i++)
                {
                    // Rounds to the nearest byte: a globalAlpha of 0.5 gives 127.5 + 0.5 = 128.
                    blockStream.WriteByte((byte)((byte)255 * globalAlpha + 0.5));
                }

                additionalBackground = new PdfCosStream();
                additionalBackground[PdfNames.Width] = new PdfCosNumber(luminositySMaskWidth);
                additionalBackground[PdfNames.Height] = new PdfCosNumber(luminositySMaskHeight);
                additionalBackground[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                additionalBackground[PdfNames.Filter] = PdfNames.FlateDecode;
                additionalBackground[PdfNames.Subtype] = PdfNames.Image;
                additionalBackground[PdfNames.ColorSpace] = PdfNames.DeviceGray;

                additionalBackground.InternalStream = Filter.CheckBookmark(blockStream);
                // Length is read only after InternalStream is assigned, so it counts the bytes
                // returned by CheckBookmark rather than the raw pixel count.
                additionalBackground[PdfNames.Length] = new PdfCosNumber(additionalBackground.Stream.Length);
                currentResource[PdfNames.SMask] = additionalBackground;
            }
            else
            {
                PdfStream processedStream = additionalBackground.DecodedStream;

                byte modifiedAlpha = (byte)((byte)255 * globalAlpha + 0.5);

                int index = 0;
                while (index < processedStream.Length)
                {
                    // Zero bytes stay zero, so fully transparent pixels remain transparent; every
                    // other value becomes the same constant alpha.
                    if (processedStream.Peek() != 0)
                    {
                        processedStream.WriteByte(modifiedAlpha);
                    }
                    else
                    {
                        processedStream.WriteByte(0);
                    }

                    index++;
                }

                additionalBackground.InternalStream = Filter.CheckBookmark(processedStream);
                additionalBackground[PdfNames.Length] = new PdfCosNumber(additionalBackground.Stream.Length);
            }
        }
    }
}
