/*
 * Resamples a four-byte-per-pixel image into packed 32-bit pixels. For each output pixel,
 * rootTimer supplies a source position, and a window of nearby pixels is weighted by urlToken's
 * separable table. The four channel sums are then normalised, clamped and packed. Stored rows are
 * read bottom-up, and out-of-range coordinates repeat the nearest edge pixel. When softMask is
 * set, it first fills its own buffer for the same span; afterwards its low byte replaces each
 * written pixel's alpha, scaled by addressList.
 */
using System;

namespace MivaFen.Render.Win
{
  internal class Activator : PageStream
  {
    DeviceFactory softMask;
    protected byte[] colorDisposed;
    protected int dataInitialized;
    protected int firstAddress;
    protected int urlPosition = 14;

    internal Activator(MivaFen.Content.PdfVisualImage image, IconEventArgs interpolator, ControlCollection filter, byte alpha, DeviceFactory softMask) : base(image, interpolator, filter, alpha)
    {
      this.lastPropStore = 4;
      this.dataInitialized = image.Width;
      this.firstAddress = image.Height;
      this.softMask = softMask;     
      this.colorDisposed = ((MivaFen.Core.PdfImageStream)image.ImageStream).Strips[0];
    }

    internal override void DeleteDrive(int[] destination, int offset, int x, int y, int count)
    {
      rootTimer.OrderStub((x) + this.lastMessage, y + this.uriCollection, count);
    
      int[] sum = new int[4];
      int index = 0;
      int start = offset;

      uint support = urlToken.DeployAction;
      int limit = (int)support << 8;
      int offsetX = ((int)support * childId >> 1);
      int offsetY = ((int)support * lastHandler >> 1);

      short[] weights = urlToken.TestEmulator;
      int[] maskPixels = new int[count];

      if (this.softMask != null)
      {
        // The mask is filled before the loop because the loop overwrites x and y through
        // FormatBookmark and the offsets, so the starting position would be lost.
        this.softMask.DeleteDrive(maskPixels, 0, x, y, count);
      }

      do
      {
        rootTimer.FormatBookmark(ref x, ref y);
        x += this.lineList - offsetX;
        y += this.windowSet - offsetY;

        sum[0] = sum[1] = sum[2] = sum[3] = (int)1 << 13;

        int startRow = y >> 8;
        // x and y carry 8 fractional bits here. For example, y = 0x340 gives startRow 3 and, with
        // fontHeader 256, a first weight index of (255 - 64) = 191. With support 2 (limit 512),
        // the row index steps 191, 447 and stops at 703, so two rows are taken.
        int weightY = (255 - (y & 0xFF)) * this.fontHeader >> 8;
        int weightTotal = 0;
        int startColumn = x >> 8;
        int weightX = (255 - (x & 0xFF)) * this.nameHandle >> 8;
        int firstWeightX = weightX;
        int column = startColumn;
        int row = startRow;
        int clampedColumn;
        int clampedRow;

        for (;;)
        {
          clampedRow = row;
          if (clampedRow < 0)
          {
            clampedRow = 0;
          }
          else if (clampedRow >= this.firstAddress)
          {
            clampedRow = this.firstAddress - 1;
          }

          int rowWeight = weights[weightY];
          weightX = firstWeightX;
          for (;;)
          {
            clampedColumn = column;
            if (clampedColumn < 0)
            {
              clampedColumn = 0;
            }
            else if (clampedColumn >= this.dataInitialized)
            {
              clampedColumn = this.dataInitialized - 1;
            }

            // firstAddress - clampedRow - 1 flips the row, so row 0 is read from the last stored
            // line of the strip.
            index = ((this.firstAddress - clampedRow - 1) * this.dataInitialized + clampedColumn) * this.lastPropStore;
            // Adding 8192 before shifting by urlPosition (14) rounds the product of the row and
            // column table weights to the nearest value.
            int weight = (rowWeight * (weights[weightX])) + 8192 >> urlPosition;
            sum[0] += colorDisposed[index] * weight;
            sum[1] += colorDisposed[index + 1] * weight;
            sum[2] += colorDisposed[index + 2] * weight;
            sum[3] += colorDisposed[index + 3] * weight;
            weightTotal += weight;
            weightX += this.nameHandle;
            if (weightX >= limit)
            {
              break;
            }
            column++; 
          }
          weightY += this.fontHeader;
          if (weightY >= limit)
          {
            break;
          }
          column = startColumn;
          row++;
        }

        sum[0] /= weightTotal;
        sum[1] /= weightTotal;
        sum[2] /= weightTotal;
        sum[3] /= weightTotal;
    
        // Clamping is needed because a weighted sum can fall outside 0..255 when any table weight
        // is negative.
        if (sum[0] < 0)
        {
          sum[0] = 0;
        }

        if (sum[1] < 0)
        {
          sum[1] = 0;
        }

        if (sum[2] < 0)
        {
          sum[2] = 0;
        }

        if (sum[3] < 0)
        {
          sum[3] = 0;
        }

        if (sum[3] > 255)
        {
          sum[3] = 255;
        }

        if (sum[0] > 255)
        {
          sum[0] = 255;
        }

        if (sum[1] > 255)
        {
          sum[1] = 255;
        }

        if (sum[2] > 255)
        {
          sum[2] = 255;
        }
        // Alpha is the clamped sum scaled by addressList. For example, sum 255 with addressList
        // 128 gives (32640 + 255) >> 8 = 128.
        destination[offset] = (sum[3] * this.addressList + 255 >> 8) << 24 | sum[0] << 16 | sum[1] << 8 | sum[2];
        offset++;

        rootTimer = IconEventArgs.ListProject(rootTimer);
        count--;
      } while (count > 0);

      if (this.softMask != null)
      {
        for (int i = 0; i < maskPixels.Length; i++)
        {
          destination[start + i] = (destination[start + i] & 0xFFFFFF) + ((maskPixels[i] & 0xFF) * (this.addressList) + 255 >> 8 << 24);
        }
      }
    }
  }
}
