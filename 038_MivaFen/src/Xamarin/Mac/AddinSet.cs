/*
 * Applies one uniform opacity to an image stream through its soft mask (SMask). A missing mask is
 * created as an 8-bit DeviceGray image of the image's size, filled with one opacity byte. An
 * existing mask is decoded, each nonzero byte is replaced with that opacity byte, and the result
 * is stored back.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.Mac
{
    class AddinSet
    {
        internal static void OrderNetwork(PdfCosStream activeOptions, double parentFilter)
        {

            int width = activeOptions.CloneActivity(TreeNodeService.ClearVector(25679), 0);
            int height = activeOptions.CloneActivity(TreeNodeService.ClearVector(25692), 0);

            PdfCosStream alphaChannel = activeOptions[PdfNames.SMask] as PdfCosStream;
            if (alphaChannel == null)
            {
                PdfBlockStream stream1 = new PdfBlockStream();
                for (var yIndex = 0; yIndex < width * height; yIndex++)
                {
                    // The opacity is scaled to a byte and rounded half up by the added 0.5, e.g.
                    // parentFilter 0.5 gives 128.
                    stream1.WriteByte((byte)(255 * parentFilter + 0.5));
                }

                alphaChannel = new PdfCosStream();
                alphaChannel[PdfNames.Width] = new PdfCosNumber(width);
                alphaChannel[PdfNames.Height] = new PdfCosNumber(height);
                alphaChannel[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                alphaChannel[PdfNames.Filter] = PdfNames.FlateDecode;
                alphaChannel[PdfNames.Subtype] = PdfNames.Image;
                alphaChannel[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                alphaChannel.InternalStream = Filter.FindPane(stream1);
                // Length is set from the stored stream after assigning it, so it matches the bytes
                // actually kept.
                alphaChannel[PdfNames.Length] = new PdfCosNumber(alphaChannel.Stream.Length);

                activeOptions[PdfNames.SMask] = alphaChannel;
                return;
            }

            PdfStream stream = alphaChannel.DecodedStream;

            byte value1 = (byte)(255 * parentFilter + 0.5);
            for (var position1 = 0; position1 < stream.Length; position1++)
            {
                // Zero bytes stay zero, so fully transparent pixels remain transparent.
                if (stream.Peek() != 0)
                {
                    stream.WriteByte(value1);
                }
                else
                {
                    stream.WriteByte(0);
                }
            }

            alphaChannel.InternalStream = Filter.FindPane(stream);
            alphaChannel[PdfNames.Length] = new PdfCosNumber(alphaChannel.Stream.Length);
        }
    }
}
