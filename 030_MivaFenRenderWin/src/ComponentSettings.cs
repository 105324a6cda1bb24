/*
 * Supplies pixels from a one-bit-per-pixel image to a sampling filter. The image is packed eight
 * pixels per byte, with the first pixel in the high bit. SearchDisk unpacks a rectangle of source
 * rows into one byte (0 or 1) per pixel, clamping rows and repeating edge pixels outside the
 * image. DeployEmulator walks count output pixels, takes each 8.8 fixed-point source position from
 * namesToken, fills the shared scanLine buffer through SearchDisk and filters it with a separable
 * kernel table into opaque gray ARGB values.
 */
using System;
using System.Linq;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
  internal class ComponentSettings : ViewType
  {
    /// <summary>
    /// Applied as the mask after the shift, so each unpacked pixel is 0 or 1.
    /// </summary>
    private int bitsPerPixel;
    /// <summary>
    /// Pixels per source byte, the divisor that splits a column into a byte index and a bit
    /// position.
    /// </summary>
    private int channelsBits;
    private int scanLineSize;
    private byte[] scanLine;

    internal ComponentSettings(PdfVisualImage renderImage, PackageResolver engineContext, ContextToken validPage, byte[] scanlinesBuffer, byte globalReference)
      : base(renderImage, engineContext, validPage, scanlinesBuffer, globalReference)
    {
      this.optionsInstance = 1;
      this.channelsBits = 8;
      this.bitsPerPixel = 1;
      // Bytes per source row, rounding the column count captionEnabled up to whole bytes: 13
      // columns take (13 + 7) / 8 = 2 bytes.
      this.scanLineSize = (this.captionEnabled + 7) / 8;
      // Scratch block that DeployEmulator fills through SearchDisk; its size caps the kernelWidth
      // * yn pixels one filter footprint may read.
      this.scanLine = new byte[65536];
    }

    internal override int OpenBuilder(int x, int y)
    {
      return 0;
    }

    internal override void SearchDisk(int x, int y, int width, int height, byte[] scanlines)
    {
      int xx;
      int xOffset;
      int sourceLineOffset;
      int sourceBitOffset;
      int sourceLeftBitShift;

      byte setValue = 0;

      for (int y1 = 0; y1 < height; y1++)
      {
        // Rows above or below the image are clamped to the first or last row, so the edge row is
        // repeated.
        int yy = y + y1;
        if (yy < 0)
        {
          yy = 0;
        }
        else if (yy >= this.dataInitialized)
        {
          yy = this.dataInitialized - 1;
        }

        int sourceLineOffsetOfInrest = yy * this.scanLineSize;

        int x1 = 0;
        xx = x + x1;
        // Columns left of the image all take the leftmost source pixel, the top bit of the row's
        // first byte.
        if (xx < 0)
        {
          sourceLineOffset = sourceLineOffsetOfInrest;

          sourceLeftBitShift = 7;

          setValue = (byte)(this.uriLength[sourceLineOffset] >> sourceLeftBitShift);
          scanlines[y1 * width + x1] = setValue;

          x1++;

          while (x + x1 < 0)
          {
            scanlines[y1 * width + x1] = setValue;

            x1++;
          }
        }

        // The bound is computed once, from the x1 reached after left padding; with x1 = 0 it stops
        // at column captionEnabled - 1.
        for (int x2 = Math.Min(width, this.captionEnabled - x - x1); x1 < x2; ++x1)
        {
          xx = x + x1;

          // Example: column 13 lies in byte 13 / 8 = 1 at bit 13 % 8 = 5, and is read by shifting
          // right by 7 - 5 = 2 and masking with 1.
          xOffset = xx / this.channelsBits;

          sourceLineOffset = yy * this.scanLineSize + xOffset;

          sourceBitOffset = xx % this.channelsBits;
          sourceLeftBitShift = 7 - sourceBitOffset;

          setValue = (byte)((this.uriLength[sourceLineOffset] >> sourceLeftBitShift) & this.bitsPerPixel);

          scanlines[y1 * width + x1] = setValue;
        }

        // Columns past the right edge repeat setValue, the most recently unpacked value.
        for (; x1 < width; x1++)
        {
          scanlines[y1 * width + x1] = setValue;
        }
      }
    }

    internal override void DeployEmulator(int[] value, int offset, int width, int height, int count)
    {
      // Produces count gray pixels into value starting at offset; the do-while runs at least once
      // even when count is 0. width and height are reused from here on as the fixed-point source
      // position.
      this.namesToken.RebuildXmlFile(width + this.lastOutput, height + this.previousContainer, count);

      int base1 = 0;

      uint kernelSize = this.activeName.UncheckConfig;

      // Kernel extent in the same 8.8 units as the table indices; a kernel size of 2 gives 512.
      int kernelSizeByPixelsShifted = (int)kernelSize << 8; // * 256

      // Half the kernel, scaled by generatorCollection and nextSyncObject, is later subtracted
      // from the position, moving the footprint back by half its scaled size.
      int kernelXOffset = (int)kernelSize * this.generatorCollection >> 1;
      int kernelYOffset = (int)kernelSize * this.nextSyncObject >> 1;

      short[] parsedKernel = this.activeName.TestEditor;

      do
      {
        this.namesToken.QuoteRegistry(ref width, ref height);

        width += this.namesHeader - kernelXOffset;
        height += this.firstValues - kernelYOffset;

        base1 = 0x2000;

        // yi is the integer source row; yRest turns the 255-complement of the 8-bit fraction into
        // the starting kernel-table index, scaled by the step dataPosition.
        int yi = height >> 8;
        int yRest = (0xff - (height & 0xff)) * this.dataPosition >> 8;

        int weightSum = 0;

        int xi = width >> 8;
        int xRest = (0xff - (width & 0xff)) * this.lastReason >> 8;

        int xRestOfInrest = xRest;
        int yiOfInrest = yi;

        int yRestOfInrest = yRest;

        // Number of source columns the kernel covers when stepped by lastReason, rounded up: with
        // extent 512, xRest 0 and step 256 it is (512 + 255) / 256 = 2.
        int kernelWidth = (kernelSizeByPixelsShifted - xRest + this.lastReason - 1) / this.lastReason;

        int yn = (kernelSizeByPixelsShifted - yRest + this.dataPosition - 1) / this.dataPosition;

        int sourceRectWidth = kernelWidth;
        int validYOffset = yiOfInrest;

        // Rows are requested starting at dataInitialized - yi - yn, counted from the bottom of the
        // image; the block lands in scanLine with row stride kernelWidth.
        this.SearchDisk(xi, this.dataInitialized - validYOffset - yn, kernelWidth, yn, this.scanLine);

        int kernelRowIndex = 0;
        do
        {
          int kernelValue = (int)parsedKernel[yRestOfInrest];
          xRestOfInrest = xRest;

          int kernelLineIndex = 0;

          do
          {
            // A 0/1 source pixel becomes 0 or 255 before weighting.
            int setByte = 255 * this.scanLine[kernelRowIndex * sourceRectWidth + kernelLineIndex];
            // The 2-D weight is the product of the row and column table entries, shifted down by
            // namesMap after adding 0x2000.
            int kernelOpacity = (kernelValue * parsedKernel[xRestOfInrest] + 0x2000) >> this.namesMap;

            base1 += setByte * kernelOpacity;
            weightSum += kernelOpacity;

            xRestOfInrest += this.lastReason;

            if (xRestOfInrest >= kernelSizeByPixelsShifted)
            {
              break;
            }

            kernelLineIndex++;
          }
          while (true);

          yRestOfInrest += this.dataPosition;

          if (yRestOfInrest >= kernelSizeByPixelsShifted)
          {
            break;
          }

          kernelRowIndex++;
        }
        while (true);

        // Normalizes by the summed weights. base1 started at 0x2000 rather than 0, and negative
        // table entries can push the result outside 0..255, hence the clamp that follows.
        base1 /= weightSum;

        if (base1 < 0)
        {
          base1 = 0;
        }
        else if (base1 > 255)
        {
          base1 = 255;
        }

        // Opaque alpha in the top byte and the same value in each of the three lower bytes.
        value[offset] = -16777216 + (base1 << 16) + (base1 << 8) + base1; // argb.

        offset++;

        // namesToken is replaced by the object BuildSelection returns before the next pixel's
        // position is read.
        this.namesToken = PackageResolver.BuildSelection(this.namesToken);

        count--;
      }
      while (count > 0);
    }
  }
}
