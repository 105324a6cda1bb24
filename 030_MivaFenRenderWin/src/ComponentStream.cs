/*
 * Samples a one-bit-per-pixel image, packed eight pixels per byte with the most significant bit
 * first and each row padded to whole bytes. RebuildFile unpacks a clamped rectangle of bits into
 * 0/1 bytes. DeleteDrive uses it to fill lineBuffer with each output pixel's filter window,
 * weights the samples scaled to 0 or 255, and writes an opaque grey pixel.
 */
using System;

namespace MivaFen.Render.Win
{
  internal class ComponentStream : MethodInfo
  {
    int bitMask;
    int pixelsPerByte;
    int stride;
    byte[] lineBuffer;

    internal ComponentStream(MivaFen.Content.PdfVisualImage image, IconEventArgs interpolator, ControlCollection filter, byte[] data, byte alpha) : base(image, interpolator, filter, data, alpha)
    {
      this.lastPropStore = 1;
      this.pixelsPerByte = 8;
      this.bitMask = 1;
      this.stride = (this.dataInitialized + 7) / 8;
      // The buffer is sized for 65536 unpacked samples, and the columns * rows window fetched in
      // DeleteDrive must fit in it.
      this.lineBuffer = new byte[0x10000];
    }

    internal override int ListServer(int x, int y)
    {
      return 0;
    }
    
    internal override void RebuildFile(int left, int top, int width, int height, byte[] destination)
    {
      int column;
      int row;
      int index;
      int bit;
      int shift;
      byte value = 0;
      for (int line = 0; line < height; line++)
      {
        row = top + line;
        if (row < 0)
        {
          row = 0;
        }
        else if (row >= this.firstAddress)
        {
          row = this.firstAddress - 1;
        }

        int rowStart = row * this.stride;
        int pixel = 0;
        column = left + pixel;
        // Columns left of the image repeat the row's first pixel, which is read from the top bit
        // of the row's first byte.
        if (column < 0)
        {
          index = rowStart;
          shift = this.pixelsPerByte - 1;
          value = (byte)(colorDisposed[index] >> shift);
          destination[line * width + pixel] = value;
          pixel++;
          for (; left + pixel < 0; pixel++)
          {
            destination[line * width + pixel] = value;
          }
        }

        // Reading stops at the image's right edge. With width 10, left 3 and 8 image columns,
        // pixels 0..4 read columns 3..7, and the tail loop repeats column 7's bit for pixels 5..9.
        int end = Math.Min(width, this.dataInitialized - left);
        for (; pixel < end; pixel++)
        {
          column = left + pixel;
          index = rowStart + column / this.pixelsPerByte;
          bit = column % this.pixelsPerByte;
          // Bits are read most significant first. For example, column 10 reads byte 1, bit 2,
          // shifted right by 5.
          shift = (this.pixelsPerByte - 1) - bit;
          value = (byte)((colorDisposed[index] >> shift) & this.bitMask);
          destination[line * width + pixel] = value;
        }

        for (; pixel < width; pixel++)
        {
          destination[line * width + pixel] = value;
        }
      }
    }

    internal override void DeleteDrive(int[] destination, int offset, int x, int y, int count)
    {
      rootTimer.OrderStub((x) + this.lastMessage, y + this.uriCollection, count);
     
      int sum, sample;
      sum = 0;
      sample = 0; 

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

        sum = (int)1 << (13 );
        int weightTotal = 0;

        int startRow = y >> 8;
        int weightY = (255 - (y & 0xFF)) * this.fontHeader >> 8;
        int startColumn = x >> 8;
        int weightX = (255 - (x & 0xFF)) * this.nameHandle >> 8;

        int firstWeightX = weightX;
        int columns, rows;
        
        // This is the tap count per axis, rounded up. For example, limit 512, firstWeightX 191 and
        // nameHandle 256 give (512 - 191 + 255) / 256 = 2 columns, matching the weight steps 191
        // and 447.
        columns = ((limit - firstWeightX + this.nameHandle - 1) / this.nameHandle);
        rows = ((limit - weightY + this.fontHeader - 1) / this.fontHeader);
        // The whole window is fetched in one call. Its top is given as firstAddress - startRow -
        // rows, counting rows from the far end of the image.
        this.RebuildFile(startColumn, firstAddress - startRow - rows, columns, rows, this.lineBuffer);
        for (int row = 0;;)
        {
          int rowWeight = weights[weightY];

          weightX = firstWeightX;
          for (int column = 0;;)
          {
            // Bits become 0 or 255, so the normalised sum is already on the 0..255 scale.
            sample = 255 * this.lineBuffer[row * columns + column];

            int weight = (rowWeight * (weights[weightX])) + 8192 >> urlPosition;
            sum += sample * weight;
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
          row++;
        }
        sum /= weightTotal;
        if (sum < 0)
        {
          sum = 0;
        }
        else if (sum > 255)
        {
          sum = 255;
        }

        // -16777216 is 0xFF000000, so alpha is always 255 and red, green and blue all take the
        // same sum.
        destination[offset] = (-16777216) + (sum << 16) + (sum << 8) + sum;

        offset++;

        rootTimer = IconEventArgs.ListProject(rootTimer);
        count--;
      } while (count > 0);
    }
  }
}
