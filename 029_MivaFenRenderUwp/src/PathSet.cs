/*
 * Supplies the palette indices that ControlInvoker resamples, unpacking samples of 1, 2, 4 or 8
 * bits from optionsCache with the high bits of each byte first. ViewStream returns one index and
 * ViewMethod copies a rectangle of them. Both clamp coordinates to the image, so samples outside
 * it repeat the nearest edge pixel.
 */
using MivaFen.Core;

#nullable enable
namespace MivaFen.Render.Uwp
{
  internal class PathSet : ControlInvoker
  {
    private int valueMask;
    private int pixelsPerByte;
    private int bytesPerRow;
    private int bitsPerComponent;

    internal PathSet(Content.PdfVisualImage image, LineLoader transform, XmlFileQueue options, byte[] palette, byte alpha)
      : base(image, transform, options, palette, alpha)
    {
      wrapperAvailable = 1;

      bitsPerComponent = image.BitsPerComponent;
      // Assumes bitsPerComponent divides 8; with 8 this is 1 and a row is one byte per pixel.
      pixelsPerByte = 8 / bitsPerComponent;

      // previousValues is the width set by the base constructor, so it already holds its value
      // here.
      switch (bitsPerComponent)
      {
        case 1:
          valueMask = 1;
          bytesPerRow = (previousValues + 7) / 8;
          break;
        case 2:
          valueMask = 3;
          bytesPerRow = (previousValues + 3) / 4;
          break;
        case 4:
          valueMask = 15;
          bytesPerRow = (previousValues + 1) / 2;
          break;
        default:
          valueMask = 255;
          bytesPerRow = previousValues;
          break;
      }
    }

    internal override int ViewStream(int x, int y)
    {
      // The clamping covers the unclamped coordinates that ReplaceControl passes when its filter
      // runs past an edge.
      if (x < 0) x = 0;
      if (x >= previousValues) x = previousValues - 1;

      if (y < 0) y = 0;
      if (y >= lastName) y = lastName - 1;

      int dataPosition = y * bytesPerRow + x / pixelsPerByte;
      int bitPosition = x % pixelsPerByte;
      int shift = (pixelsPerByte - 1 - bitPosition) * bitsPerComponent;

      return (optionsCache![dataPosition] >> shift) & valueMask;
    }

    /// <summary>
    /// buffer must hold at least width*height bytes. Rows are written one after another with no
    /// flip; left=-2 with width 4 on a 10-pixel row reads columns 0, 0, 0 and 1.
    /// </summary>
    internal override void ViewMethod(int left, int top, int width, int height, byte[] buffer)
    {
      int x = 0, y;
      int buff_ptr = 0;

      for (int i = 0; i < height; ++i) // по высоте
      {
        y = top + i;
        if (y < 0) y = 0;
        if (y >= lastName) y = lastName - 1;

        for (int j = 0; j < width; ++j) // по ширине
        {
          x = left + j;
          if (x < 0) x = 0;
          if (x >= previousValues) x = previousValues - 1;

          int dataPosition = y * bytesPerRow + x / pixelsPerByte;
          int bitPosition = x % pixelsPerByte;
          int shift = (pixelsPerByte - 1 - bitPosition) * bitsPerComponent;
          // The same unpacking as ViewStream, done inline.
          buffer[buff_ptr++] = (byte)((optionsCache![dataPosition] >> shift) & valueMask);
        }
      }
    }
  }
}
