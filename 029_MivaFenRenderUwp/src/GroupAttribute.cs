/*
 * Reads palette indices packed at 1, 2, 4 or 8 bits per sample from the image's first strip, high
 * bits first within each byte, with each row padded to a whole byte. The constructor derives the
 * mask, samples per byte and row stride from BitsPerComponent, and ViewStream applies them to one
 * coordinate without clamping.
 */
using MivaFen.Content;
using MivaFen.Core;

#nullable enable
namespace MivaFen.Render.Uwp
{
  internal class GroupAttribute : ConnectionList
  {
    private int valueMask;
    private int pixelsPerByte;
    private int bytesPerRow;
    private int bitsPerComponent;

    internal GroupAttribute(PdfVisualImage image, LineLoader transform, byte[] palette, byte alpha)
      : base(image, transform, palette, alpha)
    {
      wrapperAvailable = 1;
      bitsPerComponent = image.BitsPerComponent;
      // bytesPerRow rounds up for 1, 2 and 4 bits; at 8 bits it is the width.
      pixelsPerByte = 8 / bitsPerComponent;

      switch (bitsPerComponent)
      {
        case 1:
          valueMask = 1;
          bytesPerRow = (image.Width + 7) / 8;
          break;
        case 2:
          valueMask = 3;
          bytesPerRow = (image.Width + 3) / 4;
          break;
        case 4:
          valueMask = 15;
          bytesPerRow = (image.Width + 1) / 2;
          break;
        default:
          valueMask = 255;
          bytesPerRow = image.Width;
          break;
      }
    }

    internal override int ViewStream(int x, int y)
    {
      // The strip is looked up again on each call.
      byte[] data = ((this.addressList.ImageStream) as PdfImageStream)!.Strips![0];
      int dataPosition = y * bytesPerRow + x / pixelsPerByte;
      int bitPosition = x % pixelsPerByte;
      // Example at 2 bits with x=5: pixelsPerByte is 4, the byte is x/4 = 1, bitPosition is 1 and
      // shift is (4-1-1)*2 = 4, so bits 4 and 5 of that byte are read.
      int shift = (pixelsPerByte - 1 - bitPosition) * bitsPerComponent;

      return (data[dataPosition] >> shift) & valueMask;
    }
  }
}
