/*
 * Resamples a four-channel 8-bit image into packed ARGB ints, one destination pixel per step along
 * a transformed scan. Each pixel's mapped position, in 1/256 units, selects a window of source
 * pixels with separable weights from a shared table. The weighted channel sums are normalized by
 * total weight and clamped. An optional mask source then replaces each result's alpha.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
  internal class QueueStack : StoreSettings
  {
    private AddinTable maskReader;
    protected byte[] categoryMap;
    protected int fontInstance;
    protected int childNode;
    protected int rootFilter = 14;

    internal QueueStack(PdfVisualImage image, NodeScope transform, ControlConverter converter, byte alpha, AddinTable maskSource)
      : base(image, transform, converter, alpha)
    {
      currentContainer = 4;
      this.fontInstance = image.Width;
      this.childNode = image.Height;
      this.maskReader = maskSource;
      // Only the first strip is read, as one buffer of four bytes per pixel with rows stored
      // bottom first.
      this.categoryMap = (image.ImageStream as PdfImageStream).Strips[0];
    }

    internal override void AttachSymbol(int[] destination, int offset, int x, int y, int count)
    {
      previousName.NavigateDialog(x + syncObjectSet, y + cancelHeader, count);
      int[] sums = new int[4];
      int pixelIndex = 0;
      int startOffset = offset;
      uint filterScale = nextId.JoinGroup;
      int filterLimit = (int)filterScale << 8;
      int offsetX = (int)filterScale * childValues >> 1;
      int offsetY = (int)filterScale * variableID >> 1;
      int weightY;
      short[] weights = nextId.GenerateRegistry;
      int[] alphaValues;
      // Mask alphas for the whole run are fetched up front, before x and y are advanced by the
      // loop.
      alphaValues = new int[count];
      if (this.maskReader != null)
      {
        this.maskReader.AttachSymbol(alphaValues, 0, x, y, count);
      }

      do
      {
        previousName.NavigateSelection(ref x, ref y);
        x += reasonSet - offsetX;
        y += parentGenerator - offsetY;
        // Each sum starts with a bias of 8192 before the normalizing division.
        sums[0] = sums[1] = sums[2] = sums[3] = 8192;
        int startRow = y >> 8;
        // The inverted fractional part of y selects the first row weight; x does the same for the
        // column weights below.
        weightY = ((y & 255) ^ 255) * activeSyncObject >> 8;
        int weightTotal = 0;
        int startColumn = x >> 8;
        int weightX, startWeightX;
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
            // Rows and columns outside the image clamp to the nearest edge, so row -2 reads row 0
            // and column fontInstance reads column fontInstance - 1.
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
            // Row and column weights are multiplied and shifted right by 14 with rounding.
            int weight = (rowWeight * weights[weightX] + 8192) >> this.rootFilter;
            sums[0] += this.categoryMap[pixelIndex] * weight;
            sums[1] += this.categoryMap[pixelIndex + 1] * weight;
            sums[2] += this.categoryMap[pixelIndex + 2] * weight;
            sums[3] += this.categoryMap[pixelIndex + 3] * weight;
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

        // Normalizes by the total weight; weights are signed shorts, so results are clamped to
        // 0..255 next.
        sums[0] /= weightTotal;
        sums[1] /= weightTotal;
        sums[2] /= weightTotal;
        sums[3] /= weightTotal;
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

        if (sums[3] < 0)
        {
          sums[3] = 0;
        }

        if (sums[3] > 255)
        {
          sums[3] = 255;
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

        // Alpha is scaled by filterSet with the same +255 bias, then the channels are packed as
        // ARGB.
        destination[offset] = ((sums[3] * filterSet + 255) >> 8 << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
        offset++;
        previousName = NodeScope.TestGroup(previousName);
      }
      while (--count > 0);
      if (this.maskReader != null)
      {
        for (int index = 0; index < alphaValues.Length; index++)
        {
          // Keeps the RGB bits and replaces alpha with the mask value, scaled by filterSet the
          // same way.
          destination[startOffset + index] = (destination[startOffset + index] & 0xFFFFFF) + (((alphaValues[index] & 255) * filterSet + 255) >> 8 << 24);
        }
      }
    }
  }
}
