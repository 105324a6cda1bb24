/*
 * Gives a PDF image stream a soft mask scaled by alpha. With no SMask stream, a new 8-bit
 * DeviceGray mask of width × height bytes, each set to the alpha byte, is built and attached. With
 * one, the decoded mask is rewritten so nonzero bytes take the alpha byte and zero bytes stay
 * zero. It is then rebuilt with FlateDecode and its Length reset.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class NodeConverter
    {
        public NodeConverter()
        {
        }

        internal static void GeneratePlugin(PdfCosStream image, double alpha)
        {
			// Both dimensions default to 0, and then the new mask gets no bytes.
			int width = image.OrderStub(FileCollection.DetachQueue(25679), 0);
			int height = image.OrderStub(FileCollection.DetachQueue(25692), 0);

            // An SMask value that is not a stream is treated as absent and replaced.
            PdfCosStream softMask = image[PdfNames.SMask] as PdfCosStream;

            PdfBlockStream maskData;

            int i;

            if (softMask == null) //create new soft mask image            
            {
                maskData = new PdfBlockStream();

                for (i = 0; i < width * height; i++)
                {
                    // Rounds to the nearest byte: alpha 0.5 gives 127.5 + 0.5 = 128, and alpha 1
                    // gives 255.
                    maskData.WriteByte((byte)((255 * alpha) + 0.5));
                }

                softMask = new PdfCosStream();
                softMask[PdfNames.Width] = new PdfCosNumber(width);
                softMask[PdfNames.Height] = new PdfCosNumber(height);
                softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                softMask[PdfNames.Filter] = PdfNames.FlateDecode;
                softMask[PdfNames.Subtype] = PdfNames.Image;
                softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                softMask.InternalStream = Filter.BuildActivity(maskData);
                softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);
                image[PdfNames.SMask] = softMask;
            }
            else //edit the mask image
            {
                PdfStream decodedMask = softMask.DecodedStream;

                byte alphaByte = (byte)((255 * alpha) + 0.5);

                for (i = 0; i < decodedMask.Length; i++)
                {
                    // Zero bytes are not raised to alpha, so fully transparent pixels stay
                    // transparent.
                    if (decodedMask.Peek() != 0x00)
                        decodedMask.WriteByte(alphaByte);
                    else
                        decodedMask.WriteByte(0);
                }

                //set the new decoded mask
                softMask.InternalStream = Filter.BuildActivity(decodedMask);
                softMask[PdfNames.Filter] = PdfNames.FlateDecode;
                // Length must match the newly built stream, not the old encoded one.
                softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);
            }
        }
    }
}
