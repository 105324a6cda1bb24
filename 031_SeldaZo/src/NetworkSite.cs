/*
 * Produces ARGB pixels for a span by filtering a three-byte-per-pixel source image with a
 * separable weight table. For each output pixel it gets a fixed-point source position from
 * optionsHeader and walks a window of source rows and columns, clamped to the image edges. It
 * accumulates weighted sums of the three channels, divides them by the total weight and clamps the
 * results to 0..255. The alpha byte comes only from queryLength, since the source has no alpha.
 */
namespace SeldaZo
{
  /// <summary>
  /// Resamples a three-component image with weighted filtering.
  /// </summary>
  internal class NetworkSite : WindowSettings
  {
    protected byte[] sourceCache;
    protected int currentWidth, currentHeight;
    protected int alignment = 14;
    internal NetworkSite(MivaFen.Content.PdfVisualImage image,  PluginSite site,
      DeploymentStack stack, byte delta)
      : base(image, site, stack, delta)
    {
      valuesID = 3;
      currentWidth = image.Width;
      currentHeight = image.Height;
      // The whole source image is read from the first strip and indexed with three bytes per
      // pixel.
      sourceCache = (image.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
    }

    internal override void UnregisterStore(int[] buffer,
      int offset, int x, int y, int count)
    {
      // Prepares optionsHeader for a span of count pixels starting at the offset position; the
      // loop then reads one position from it for each pixel.
      optionsHeader.RegisterSymbol(x + valuesDisposed, y + nameInstance, count);

      int[] cu_clr = new int[3];
      int pos = 0;

      uint support = reasonAvailable.SplitAddin;
      int weightLimit = (int) support << 8;
      int bar_width_half_prec = (int) support * namesHeader >> 1;
      int bar_height_half_prec = (int) support * versionPosition >> 1;

      var weights = reasonAvailable.ShowIcon;

      // As a do-while loop, it writes one pixel even when count is 0 or negative.
      do
      {
        optionsHeader.HideCommand(ref x, ref y);

        x += parentCancel - bar_width_half_prec;
        y += childFilter - bar_height_half_prec;

        cu_clr[0] = cu_clr[1] = cu_clr[2] = 8192;

        // Positions are 8.8 fixed point: x >> 8 is the source column and x & 255 the fraction,
        // which sets where in the weight table the first tap starts.
        int startRow = y >> 8;
        int yCurve = (255 - (y & 255)) * caption >> 8;
        var div = 0;
        int startColumn = x >> 8;
        int firstXCurve = (255 - (x & 255)) * valuesLength >> 8;

        int yo = startRow;
        while (true)
        {
          int clampedRow = yo;
          if (clampedRow < 0)
          {
            clampedRow = 0;
          }
          else if (clampedRow >= currentHeight)
          {
            clampedRow = currentHeight - 1;
          }

          // The table index steps by caption per row and by valuesLength per column, and the
          // window ends once an index reaches weightLimit, which is support << 8.
          int vheight = weights[yCurve];
          int xCurve = firstXCurve;
          int xo = startColumn;

          while (true)
          {
            int clampedColumn = xo;
            if (clampedColumn < 0)
            {
              clampedColumn = 0;
            }
            else if (clampedColumn >= currentWidth)
            {
              clampedColumn = currentWidth - 1;
            }

            // Rows are read bottom-up: with height 5 and width 10, row 1 and column 2 read stored
            // row 3, at byte ((5-1-1)*10+2)*3 = 96.
            pos = ((currentHeight - clampedRow - 1) * currentWidth + clampedColumn) * valuesID;

            // With alignment 14, adding 8192 (half of 1 << 14) rounds the product of the row and
            // column weights to the nearest value when it is shifted.
            var acc = (vheight * weights[xCurve] + 8192) >> alignment;

            cu_clr[0] += sourceCache[pos]
                             * acc;
            cu_clr[1] += sourceCache[pos + 1]
                              * acc;
            cu_clr[2] += sourceCache[pos + 2]
                              * acc;
            div += acc;

            xCurve += valuesLength;
            if (xCurve >= weightLimit)
            {
              break;
            }
            xo++;
          }
          yCurve += caption;
          if (yCurve >= weightLimit)
          {
            break;
          }
          yo++;
        }
        // div is the sum of the tap weights, so this gives a weighted average; a zero sum would
        // throw DivideByZeroException.
        cu_clr[0] /= div;
        cu_clr[1] /= div;
        cu_clr[2] /= div;

        if (cu_clr[0] < 0)
        {
          cu_clr[0] = 0;
        }
        if (cu_clr[1] < 0)
        {
          cu_clr[1] = 0;
        }
        if (cu_clr[2] < 0)
        {
          cu_clr[2] = 0;
        }
        if (cu_clr[0] > 255)
        {
          cu_clr[0] = 255;
        }
        if (cu_clr[1] > 255)
        {
          cu_clr[1] = 255;
        }
        if (cu_clr[2] > 255)
        {
          cu_clr[2] = 255;
        }
        // Alpha is (255*queryLength+255) >> 8, for example 255 when queryLength is 256 and 128
        // when it is 128; red, green and blue fill the lower three bytes.
        buffer[offset] = ((255 * queryLength + 255) >> 8 << 24) +
             (cu_clr[0] << 16) +
             (cu_clr[1] << 8) +
             cu_clr[2];
        offset++;

        optionsHeader = PluginSite.SearchGroup(optionsHeader);
        count--;
      } while (count > 0);
    }
  }
}
