/*
 * Reads single samples from a packed image strip at 1, 2, 4 or 8 bits per component, with each row
 * padded to whole bytes.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace SeldaZo
{
  internal class SelectionOptions : ImageTree
  {
    private int propStoreInstance, categoryHeader, handlerCache, filterEnabled;

    internal SelectionOptions(PdfVisualImage process, AssistantSerializer frame, byte[] palette, byte opacity)
        : base(process, frame, palette, opacity)
    {
      this.namesInstance = 1;

      this.filterEnabled = process.BitsPerComponent;

      /*
       *
       * Calculate bitmask and row length
       *
       * */
      switch (this.filterEnabled)
      {
        case 1:
          {
            this.propStoreInstance = 1;
            // Row length in bytes rounds up; for example, width 10 at 1 bit takes 2 bytes.
            this.handlerCache = (process.Width + 7) / 8;
          }; break;
        case 2:
          {
            this.propStoreInstance = 3;
            this.handlerCache = (process.Width + 3) / 4;
          }; break;
        case 4:
          {
            this.propStoreInstance = 15;
            this.handlerCache = (process.Width + 1) / 2;
          }; break;
        default:
          {
            // Any other depth is read as 8 bits per sample.
            this.filterEnabled = 8;
            this.propStoreInstance = 255;
            this.handlerCache = process.Width;
          }; break;
      }

      // Samples per byte: 8, 4, 2 or 1.
      this.categoryHeader = 8 / this.filterEnabled;
    }

    internal override int DeleteDomain(int column, int order)
    {
      byte[] palette = ((this.rootQuery.ImageStream) as PdfImageStream).Strips[0];

      //Pixel // BitsPerPixel == 8, BitsPerPixel == 4, BitsPerPixel == 2, BitsPerPixel == 1
      int pixel = (order * this.handlerCache) + (int)(column / this.categoryHeader);
      int mask = column % this.categoryHeader;
      int shift = ((this.categoryHeader - 1) - mask) * this.filterEnabled;

      // Positions outside the strip read as 0 rather than throwing.
      if (pixel < 0 || pixel >= palette.Length)
      {
        return 0;
      }

      return (palette[pixel] >> shift) & this.propStoreInstance;
    }
  }
}
