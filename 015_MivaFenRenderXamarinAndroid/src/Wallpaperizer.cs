/*
 * Turns PDF image pixels into packed 0xAARRGGBB ints for three sample layouts: 1-bit bitmaps with
 * weighted filtering, one-byte palette indices, and four bytes per pixel with nearest-pixel
 * sampling. Each JoinGroup first primes containerMap with CleanMenuItem. For each output pixel it
 * then reads a source position from FormatBookmark in 8-bit fixed point, writes data[offset] and
 * swaps containerMap for ImageTree.RemoveToolbox's result. Source rows are read bottom-up, so row
 * indices are flipped against the image height.
 */
using System;

using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
  internal class AspectInfo: ActivatorDesigner
  {
    private int maskValue;
    private int priorityBit;
    private int angle;
    private byte[] input;

    internal AspectInfo(PdfVisualImage visual, ImageTree anchorElement, ToolbarManager document, byte[] image, byte address)
      : base(visual, anchorElement, document, image, address)
    {
      this.currentCaption = 1;
      this.priorityBit = 8;
      this.maskValue = 1;
      // Bytes per packed 1-bit row, rounded up: a width of 10 gives (10 + 7) / 8 = 2.
      this.angle = (this.currentName + 7) / 8;
      // Scratch block that SplitTemplate fills once per output pixel; columns * rows must stay
      // within its 65536 entries.
      this.input = new byte[1 << 16];
    }

    internal override int FindPartition(int x, int y)
    {
      return 0;
    }

    /// <summary>
    /// Copies a width-by-height block of 0/1 pixel values into data, row-major. Rows are clamped to
    /// the image height, and columns outside the image repeat the nearest edge value.
    /// </summary>
    internal override void SplitTemplate(int startX, int startY, int width, int height, byte[] data)
    {
      int column, row, offset, bit;

      byte value = 0x0;

      for (int i = 0; i < height; i++)
      {
        row = startY + i;

        if (row < 0) row = 0;
        else if (row >= this.generatorDisposed) row = this.generatorDisposed - 1;
        int rowStart = row * this.angle;

        int j = 0;
        column = startX + j;

        // Columns left of the image all take pixel 0 of the row, the top bit of its first byte.
        if (column < 0)
        {
          column = 0;
          offset = rowStart;
          bit = 7;
          value = (byte)(this.captionList[offset] >> bit);
          data[i * width + j] = value;
          j++;

          while (startX + j < 0)
          {
            data[i * width + j] = value;
            j++;
          }
        }

        for (int end = Math.Min(width, this.currentName - startX); j < end; j++)
        {
          column = startX + j;
          // Pixel 10 lives in byte 10 / 8 = 1 of the row, at bit 7 - 10 % 8 = 5, because bits run
          // from the most significant end.
          offset = row * this.angle + column / this.priorityBit;
          bit = column % this.priorityBit;
          bit = 7 - bit;
          value = (byte)(this.captionList[offset] >> bit & this.maskValue);
          data[i * width + j] = value;
        }

        // Columns past the image width repeat the last value read.
        while (j < width)
        {
          data[i * width + j] = value;
          j++;
        }
      }
    }

    internal override void JoinGroup(int[] data, int offset, int x, int y, int count)
    {
      this.containerMap.CleanMenuItem(x + this.nextLock, y + this.childWindow, count);

      int sum = 0;

      int sample = 0;

      int scale = (int)this.keywordsLength.ProcessContext;
      int limit = scale << 8;

      // scale, positions and weight indices are all 8-bit fixed point, so half the scaled kernel
      // span is subtracted to centre the sample window.
      int halfWidth = scale * this.pathDisposed >> 1;
      int halfHeight = scale * this.outputInstance >> 1;
      int span = scale * this.pathDisposed + 255 >> 8;
      short[] weights = this.keywordsLength.DisableDeployment;

      do
      {
        this.containerMap.FormatBookmark(ref x, ref y);

        x += this.rootFont - halfWidth;
        y += this.nodeAvailable - halfHeight;

        sum = 0x2000;

        int columns, rows, ix, iy;

        int top = y >> 8;
        // Weights are indexed by the pixel's fractional position: a fraction of 0 starts at index
        // 255 * queryMap >> 8, and each step adds queryMap until limit is reached.
        int weightStartY = (byte.MaxValue - (y & byte.MaxValue)) * this.queryMap >> 8;

        int totalWeight = 0;
        int left = x >> 8;
        int weightStartX = (byte.MaxValue - (x & byte.MaxValue)) * this.reasonAvailable >> 8;

        int firstWeightX = weightStartX;
        int firstColumn = left;
        int firstRow = top;
        // Number of source columns and rows the kernel covers, rounded up.
        columns = (limit - weightStartX + this.reasonAvailable - 1) / this.reasonAvailable;
        rows = (limit - weightStartY + this.queryMap - 1) / this.queryMap;
        // The start row is flipped into bottom-up storage, so iy walks the block from its last row
        // back to its first.
        this.SplitTemplate(firstColumn, this.generatorDisposed - firstRow - rows, columns, rows, this.input);
        iy = rows - 1;

        while (true)
        {
          int weightY = weights[weightStartY];
          weightStartX = firstWeightX;
          ix = 0;

          while (true)
          {
            // A 1-bit sample becomes 0 or 255.
            sample = byte.MaxValue * this.input[iy * columns + ix];
            int weight = weightY * weights[weightStartX] + 0x2000 >> this.nextFont;
            sum += sample * weight;
            totalWeight += weight;
            weightStartX += this.reasonAvailable;

            if (weightStartX >= limit) break;

            ix++;
          }

          weightStartY += this.queryMap;

          if (weightStartY >= limit) break;

          iy--;
        }

        // Dividing by the summed weights normalises the result, and the clamp keeps it inside
        // 0..255.
        sum /= totalWeight;

        if (sum < 0) sum = 0;
        else if (sum > byte.MaxValue) sum = byte.MaxValue;

        // Writes an opaque grey pixel, with the same value in red, green and blue.
        data[offset] = unchecked((int)0xFF000000) | sum << 16 | sum << 8 | sum;

        offset++;

        this.containerMap = ImageTree.RemoveToolbox(this.containerMap);
        // The do/while body runs once even when count is zero or less.
        count--;
      } while (count > 0);
    }
  }

  internal class SelectionService : DiskStack
  {
    internal override int FindPartition(int x, int y)
    {
      // One palette index byte per pixel, stored row-major in the first strip.
      byte[] indices = (this.timerSet.ImageStream as PdfImageStream).Strips[0];
      return indices[y * this.timerSet.Width + x];
    }

    internal SelectionService(PdfVisualImage visual, ImageTree anchorElement, byte document)
      : base(visual, anchorElement, visual.Palette, document)
    {
      this.currentCaption = 1;
    }
  }

  internal class FileInvoker: IconSet
  {
    internal FileInvoker(PdfVisualImage visual, ImageTree anchorElement, byte document)
      : base(visual, anchorElement, document)
    {
      this.currentCaption = 4;
    }

    internal override void JoinGroup(int[] data, int offset, int x, int y, int count)
    {
      this.containerMap.CleanMenuItem(x + this.nextLock, y + this.childWindow, count);
      byte[] pitches = (this.timerSet.ImageStream as PdfImageStream).Strips[0];
      int width = this.timerSet.Width;
      int height = this.timerSet.Height;

      do
      {
        int size;
        int pointX = 0;
        int pointY = 0;
        // Unlike the bitmap sampler, the point restarts at 0,0 for every output pixel.
        this.containerMap.FormatBookmark(ref pointX, ref pointY);
        int column = pointX >> 8;
        int row = pointY >> 8;

        if (column < 0) column = 0;
        if (column >= width) column = width - 1;
        if (row < 0) row = 0;
        if (row >= height) row = height - 1;

        // Byte offset of the nearest pixel, with its row flipped and four bytes per pixel.
        size = ((this.timerSet.Height - row - 1) * width + column) * this.currentCaption;

        // Bytes stored as R,G,B,A are repacked to ARGB: {10,20,30,255} gives 0xFF0A141E.
        data[offset] =
          (pitches[size + 3] << 24) +
          (pitches[size + 0] << 16) +
          (pitches[size + 1] << 8) +
          pitches[size + 2];

        offset++;

        this.containerMap = ImageTree.RemoveToolbox(this.containerMap);
        count--;
      } while (count > 0);
    }
  }
}
