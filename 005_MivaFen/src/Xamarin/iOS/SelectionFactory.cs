/*
 * Applies a uniform opacity to an image stream by creating or rewriting its SMask soft-mask
 * stream. With no mask, every pixel gets the same alpha; with an existing mask, pixels that are
 * fully transparent stay 0 and all others get the new alpha.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.iOS
{
  internal class SelectionFactory
  {
    internal static void ConnectComponent(PdfCosStream image, Double opacity)
    {
      Int32 width = image.OpenActivity(SolutionQueue.TestLine(25679), 0);
      Int32 height = image.OpenActivity(SolutionQueue.TestLine(25692), 0);

      PdfCosStream softMask = image[PdfNames.SMask] as PdfCosStream;
      if (softMask == null)
      {
        PdfBlockStream maskData = new PdfBlockStream();
        // One 8-bit gray byte per pixel; opacity 0.5 gives 255 × 0.5 + 0.5 = 128 after truncation.
        for (Int32 i = 0; i < width * height; i++)
        {
          maskData.WriteByte((Byte)(255.0 * opacity + 0.5));
        }

        softMask = new PdfCosStream();
        softMask[PdfNames.Width] = new PdfCosNumber(width);
        softMask[PdfNames.Height] = new PdfCosNumber(height);
        softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
        softMask[PdfNames.Filter] = PdfNames.FlateDecode;
        softMask[PdfNames.Subtype] = PdfNames.Image;
        softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
        // Length is taken from the encoded stream, so it is set only after InternalStream has been
        // assigned.
        softMask.InternalStream = Filter.RemoveDirectory(maskData);
        softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);

        image[PdfNames.SMask] = softMask;
      }
      else
      {
        // Rewrites the decoded mask bytes, so the new mask keeps the old mask's shape; it is then
        // encoded again and its Length updated.
        PdfStream decoded = softMask.DecodedStream;
        Byte alpha = (Byte)(255 * opacity + 0.5);
        for (Int32 i = 0; i < decoded.Length; i++)
        {
          if (decoded.Peek() != 0)
          {
            decoded.WriteByte(alpha);
          }
          else
          {
            decoded.WriteByte(0);
          }
        }
        softMask.InternalStream = Filter.RemoveDirectory(decoded);
        softMask[PdfNames.Length] = new PdfCosNumber(softMask.Stream.Length);
      }
    }
  }
}
