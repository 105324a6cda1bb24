/*
 * Resamples a three-byte-per-pixel image into packed 32-bit pixels using the same windowed
 * separable filter as Activator. rootTimer supplies each pixel's position with 8 fractional bits,
 * and urlToken's table weights the clamped neighbourhood. Each channel sum is normalised by the
 * weight total and clamped to 0..255. There is no soft mask and no source alpha; alpha comes from
 * addressList alone.
 */
namespace MivaFen.Render.Win
{
  internal class TeltanexTable : PageStream
  {
    protected byte[] colorDisposed;
    protected int dataInitialized;
    protected int firstAddress;
    protected int urlPosition = 14;

    internal TeltanexTable(MivaFen.Content.PdfVisualImage image, IconEventArgs interpolator, ControlCollection filter, byte alpha) : base(image, interpolator, filter, alpha)
    {
      // lastPropStore is the byte step between pixels in colorDisposed, used by the index
      // calculation below.
      this.lastPropStore = 3;
      this.dataInitialized = image.Width;
      this.firstAddress = image.Height;
      this.colorDisposed =  ((MivaFen.Core.PdfImageStream)image.ImageStream).Strips[0];
    }

    internal override void DeleteDrive(int[] destination, int offset, int x, int y, int count)
    {
      rootTimer.OrderStub((x) + this.lastMessage, y + this.uriCollection, count);
     
      int[] sum = new int[3];
      int index = 0;

      uint support = urlToken.DeployAction;
      int limit = (int)support << 8;
      int offsetX = ((int)support * childId >> 1);
      int offsetY = ((int)support * lastHandler >> 1);

      short[] weights = urlToken.TestEmulator;
      
      do
      {
        rootTimer.FormatBookmark(ref x, ref y);
        x += this.lineList - offsetX;
        y += this.windowSet - offsetY;
        sum[0] = sum[1] = sum[2] = (int)1 << 13;

        int startRow = y >> 8;
        int weightY = (255 - (y & 0xFF)) * this.fontHeader >> 8;
        int weightTotal = 0;
        int startColumn = x >> 8;
        // weightX starts at the table index that the fractional part of x gives for the first
        // column. It advances by nameHandle per column until it reaches limit = support << 8.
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

            // Rows are read bottom-up: row 0 maps to stored line firstAddress - 1, and clamped
            // coordinates repeat the edge pixels.
            index = ((this.firstAddress - clampedRow - 1) * this.dataInitialized + clampedColumn) * this.lastPropStore;
            // (a*b + 8192) >> 14 rounds the product of the row and column weights.
            int weight = (rowWeight * (weights[weightX])) + 8192 >> urlPosition;
            sum[0] += colorDisposed[index] * weight;
            sum[1] += colorDisposed[index + 1] * weight;
            sum[2] += colorDisposed[index + 2] * weight;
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

        // Dividing by weightTotal normalises by the rounded weights actually used in this window.
        sum[0] /= weightTotal;
        sum[1] /= weightTotal;
        sum[2] /= weightTotal;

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

        // Alpha depends only on addressList: 255 gives (65025 + 255) >> 8 = 255, and 128 gives
        // 128.
        destination[offset] = (255 * this.addressList + 255 >> 8) << 24 | sum[0] << 16 | sum[1] << 8 | sum[2];
        offset++;

        rootTimer = IconEventArgs.ListProject(rootTimer);
        count--;
      } while (count > 0);
    }
  }
}
