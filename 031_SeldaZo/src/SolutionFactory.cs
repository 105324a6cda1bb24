/*
 * Resamples a three-channel 8-bit image into opaque ARGB ints along a transformed scan, one
 * destination pixel per step. Each position, in 1/256 units, selects a window of source pixels
 * weighted from a shared table. The sums are normalized by total weight and clamped to bytes.
 * Unlike the four-channel variant, there is no alpha channel or mask.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
  internal class SolutionFactory : StoreSettings
  {
    protected byte[] categoryMap;
    protected int fontInstance;
    protected int childNode;
    protected int rootFilter = 14;

    internal SolutionFactory(PdfVisualImage image, NodeScope transform, ControlConverter converter, byte alpha)
      : base(image, transform, converter, alpha)
    {
      currentContainer = 3;
      this.fontInstance = image.Width;
      this.childNode = image.Height;
      // Only the first strip is read, three bytes per pixel, with rows stored bottom first.
      this.categoryMap = (image.ImageStream as PdfImageStream).Strips[0];
    }

    internal override void AttachSymbol(int[] destination, int offset, int x, int y, int count)
    {
      previousName.NavigateDialog(x + syncObjectSet, y + cancelHeader, count);
      int[] sums = new int[3];
      int pixelIndex = 0;

      uint filterScale = nextId.JoinGroup;
      int filterLimit = (int)filterScale << 8;
      int offsetX = ((int)filterScale * childValues) >> 1;
      int offsetY = ((int)filterScale * variableID) >> 1;

      short[] weights = nextId.GenerateRegistry;
      do
      {
        previousName.NavigateSelection(ref x, ref y);
        x += reasonSet - offsetX;
        y += parentGenerator - offsetY;
        // Each sum starts with a bias of 8192 before the normalizing division.
        sums[0] = sums[1] = sums[2] = 8192;
        int startRow = y >> 8;
        int weightY = ((y & 255) ^ 255) * activeSyncObject >> 8;
        int weightTotal = 0;
        int startColumn = x >> 8;
        int weightX, startWeightX;
        // An x fraction of 0 starts at the largest index, (255 * fontCount) >> 8.
        weightX = ((255 - (x & 255)) * fontCount) >> 8;
        startWeightX = weightX;
        int column = startColumn;
        int row = startRow;
        int clampedColumn;
        int clampedRow = row;
        do
        {
          clampedRow = row;
          if (clampedRow < 0)
          {
            clampedRow = 0;
          }
          else if (clampedRow >= this.childNode)
          {
            // Coordinates outside the image clamp to the nearest edge row or column, repeating
            // border pixels.
            clampedRow = this.childNode - 1;
          }

          int rowWeight = weights[weightY];
          weightX = startWeightX;
          do
          {
            clampedColumn = column;
            if (clampedColumn < 0)
            {
              clampedColumn = 0;
            }
            else if (clampedColumn >= this.fontInstance)
            {
              clampedColumn = this.fontInstance - 1;
            }

            // Rows are flipped: clampedRow 0 reads the last stored row.
            pixelIndex = ((this.childNode - clampedRow - 1) * this.fontInstance + clampedColumn) * currentContainer;
            int weight = (rowWeight * weights[weightX] + 8192) >> this.rootFilter;
            sums[0] += this.categoryMap[pixelIndex] * weight;
            sums[1] += this.categoryMap[pixelIndex + 1] * weight;
            sums[2] += this.categoryMap[pixelIndex + 2] * weight;
            weightTotal += weight;
            weightX += fontCount;
            if (weightX >= filterLimit)
            {
              break;
            }

            column++;
          }
          while (true);

          weightY += activeSyncObject;
          if (weightY >= filterLimit)
          {
            break;
          }

          column = startColumn;
          row++;
        }
        while (true);

        // Normalizes by the total weight; signed weights can push results outside 0..255, hence
        // the clamps that follow.
        sums[0] /= weightTotal;
        sums[1] /= weightTotal;
        sums[2] /= weightTotal;
        if (sums[0] < 0)
        {
          sums[0] = 0;
        }

        if (sums[1] < 0)
        {
          sums[1] = 0;
        }

        if (sums[2] < 0)
        {
          sums[2] = 0;
        }

        if (sums[0] > 255)
        {
          sums[0] = 255;
        }

        if (sums[1] > 255)
        {
          sums[1] = 255;
        }

        if (sums[2] > 255)
        {
          sums[2] = 255;
        }

        // Alpha is a constant 255 scaled by filterSet: with filterSet 255 it gives (65025 + 255)
        // >> 8 = 255.
        destination[offset] = ((255 * filterSet + 255) >> 8 << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
        offset++;
        previousName = NodeScope.TestGroup(previousName);
      }
      while (--count > 0);
    }
  }
}
