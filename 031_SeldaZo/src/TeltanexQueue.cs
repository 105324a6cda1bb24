/*
 * Produces ARGB pixels for a span by filtering a four-byte-per-pixel source with a separable
 * weight table. It follows the same path as the three-channel resampler but also filters the
 * fourth byte, which becomes alpha scaled by queryLength. When a mask source is supplied, its
 * values for the same span are fetched first. After the span is written, they replace the alpha
 * byte of every output pixel and leave the colour bytes unchanged.
 */
namespace SeldaZo
{
  /// <summary>
  /// Resamples a four-component image with weighted filtering, optionally taking the alpha from a mask source.
  /// </summary>
  internal class TeltanexQueue : WindowSettings
  {
    /// <summary>
    /// Optional; when null, the filtered fourth source byte is the only alpha used.
    /// </summary>
    private DriveStream maskSource;

    protected byte[] sourceCache;
    protected int currentWidth, currentHeight;
    protected int alignment = 14;
    internal TeltanexQueue(MivaFen.Content.PdfVisualImage image, PluginSite site,
      DeploymentStack stack, byte delta, DriveStream alphaSource)
      : base(image, site, stack, delta)
    {
      valuesID = 4;
      currentWidth = image.Width;
      currentHeight = image.Height;

      maskSource = alphaSource;
      sourceCache = (image.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
    }

    internal override void UnregisterStore(int[] buffer,
      int offset, int x, int y, int count)
    {
      optionsHeader.RegisterSymbol(x + valuesDisposed, y + nameInstance, count);

      int[] cu_clr = new int[4];
      int pos = 0;
      // Keeps the first output index, because offset advances during the loop and the mask pass
      // must rewrite from the start of the span.
      int topoffset_idx = offset;

      uint support = reasonAvailable.SplitAddin;
      int weightLimit = (int) support << 8;
      int bar_width_half_prec = (int) support * namesHeader >> 1;
      int bar_height_half_prec = (int) support * versionPosition >> 1;

      var weights = reasonAvailable.ShowIcon;
      int[] maskAlpha = new int[count];
      // The mask must be read here, before the loop: HideCommand rewrites x and y through ref, so
      // the original span coordinates would be lost afterwards.
      if (maskSource != null) { maskSource.UnregisterStore(maskAlpha, 0, x, y, count); }

      do
      {
        optionsHeader.HideCommand(ref x, ref y);

        x += parentCancel - bar_width_half_prec;
        y += childFilter - bar_height_half_prec;

        cu_clr[0] = cu_clr[1] = cu_clr[2] = cu_clr[3] = 8192;

        int startRow = y >> 8;
        int yCurve = (255 - (y & 255)) * caption >> 8;
        int weightSum = 0;
        int startColumn = x >> 8;
        int firstXCurve = (255 - (x & 255)) * valuesLength >> 8;

        int row = startRow;
        while (true)
        {
          int clampedRow = row;
          if (clampedRow < 0)
          {
            clampedRow = 0;
          }
          else if (clampedRow >= currentHeight)
          {
            clampedRow = currentHeight - 1;
          }

          int rowWeight = weights[yCurve];
          int xCurve = firstXCurve;
          int column = startColumn;

          while (true)
          {
            int clampedColumn = column;
            if (clampedColumn < 0)
            {
              clampedColumn = 0;
            }
            else if (clampedColumn >= currentWidth)
            {
              clampedColumn = currentWidth - 1;
            }

            // Four bytes per pixel and a bottom-up row order: row 0 of the request reads the last
            // stored row.
            pos = ((currentHeight - clampedRow - 1) * currentWidth + clampedColumn) * valuesID;

            // With alignment 14, adding 8192 rounds the product of the two weights to the nearest
            // value when it is shifted.
            int weight_pix = (rowWeight * weights[xCurve] + 8192) >> alignment;
            cu_clr[0] += sourceCache[pos]
                             * weight_pix;
            cu_clr[1] += sourceCache[pos + 1]
                             * weight_pix;
            cu_clr[2] += sourceCache[pos + 2]
                             * weight_pix;
            cu_clr[3] += sourceCache[pos + 3]
                             * weight_pix;

            weightSum += weight_pix;
            xCurve += valuesLength;
            if (xCurve >= weightLimit)
            {
              break;
            }
            column++;
          }
          yCurve += caption;
          if (yCurve >= weightLimit)
          {
            break;
          }
          row++;
        }
        // Divides all four sums by the same total weight; a zero total would throw
        // DivideByZeroException.
        cu_clr[0] /= weightSum;
        cu_clr[1] /= weightSum;
        cu_clr[2] /= weightSum;
        cu_clr[3] /= weightSum;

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
        if (cu_clr[3] < 0)
        {
          cu_clr[3] = 0;
        }
        if (cu_clr[3] > 255)
        {
          cu_clr[3] = 255;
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
        // The filtered fourth channel is scaled by queryLength: a value of 200 with queryLength
        // 256 gives (51200+255) >> 8 = 200 in the top byte.
        buffer[offset] =
             ((cu_clr[3] * queryLength + 255) >> 8 << 24) +
             (cu_clr[0] << 16) +
             (cu_clr[1] << 8) +
             cu_clr[2];
        offset++;

        optionsHeader = PluginSite.SearchGroup(optionsHeader);
        count--;
      } while (count > 0);

      if (maskSource != null)
      {
        for (int i = 0; i < maskAlpha.Length; i++)
        {
          // 16777215 keeps the low 24 colour bits, and the mask's low byte, scaled the same way by
          // queryLength, is placed in bits 24 to 31.
          buffer[topoffset_idx + i] = (buffer[topoffset_idx + i] & 16777215) +
            ((((maskAlpha[i] & 255) * queryLength + 255) >> 8) << 24);
        }
      }
    }
  }
}
