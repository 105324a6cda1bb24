/*
 * Builds and reads the fixed-point tables used to resample images. AssistantTree samples a
 * ProcessInfo kernel at steps of 1/256 into a table where 1.0 is stored as 16384, and FindSymbol
 * then makes each of the 256 sub-position columns sum to exactly 16384. MenuItemManager supplies a
 * cubic B-spline kernel of radius 2. DirectoryEditor, FunctionAttribute and PaneType each fetch
 * one sample at (x, y), either from rows packed 1, 2 or 4 bits per byte or from one byte per
 * pixel.
 */
using System;
using MivaFen.Content;

namespace SeldaZo
{
  internal class AssistantTree
  {
    /// <summary>
    /// 1 &lt;&lt; 14 is 16384, the value the table uses for 1.0; 16383 below is one less.
    /// </summary>
    internal const int lastPropStore = 14;

    internal const int userDataSet = 16384;

    internal const int nextFilter = 16383;

    internal const int generatorID = 8;

    /// <summary>
    /// 256 sub-steps per unit (1 &lt;&lt; 8); 255 below is one less.
    /// </summary>
    internal const int variableLength = 256;

    internal const int previousLog = 255;

    private double radius;

    /// <summary>
    /// Taps per column, twice the rounded-up radius; a radius of 1.5 gives 4.
    /// </summary>
    private uint diameter;

    /// <summary>
    /// Offset of the first tap, -(diameter / 2 - 1); -1 for a diameter of 4.
    /// </summary>
    private int start;

    /// <summary>
    /// Laid out as tap * 256 + column, so each of the 256 columns holds the taps for one
    /// sub-position; entries are kernel values times 16384.
    /// </summary>
    private short[] weights;

    internal AssistantTree()
    {
      weights = new short[variableLength];
    }

    internal uint FormatDrive
    {
      get { return diameter; }
    }

    internal short[] ChangeDomain
    {
      get { return weights; }
    }

    /// <summary>
    /// Makes every column sum to exactly 16384. It first rescales the column with rounding, then
    /// spreads the leftover error one unit at a time over the taps, starting at the middle. For
    /// example, a column summing to 16380 is scaled by 16384/16380, and a remaining error of -2
    /// adds 1 to each of two middle taps.
    /// </summary>
    internal void FindSymbol()
    {
      uint column;
      int flip = 1;
      for (column = 0; column < 256; column++)
      {
        // Runs again because taps already at 16384 are skipped, which can leave some error for
        // another pass.
        while (true)
        {
          int sum = 0;
          for (uint index = 0; index < diameter; index++)
            sum += weights[(int)index * 256 + (int)column];
          if (sum == 16384)
            break;

          double scale = 16384.0 / sum;
          sum = 0;
          for (uint index = 0; index < diameter; index++)
            sum += weights[(int)index * 256 + (int)column] = (short)(weights[(int)index * 256 + (int)column] * scale + 0.5);
          sum -= 16384;
          int increment = sum <= 0 ? 1 : -1;
          for (uint index = 0; index < diameter && sum != 0; ++index)
          {
            // With flip entering at 1 and diameter 4, index 0..3 visits rows 2, 2, 1, 3, moving
            // outward from the center.
            flip ^= 1;
            uint row = flip != 0 ? diameter / 2U + index / 2U : diameter / 2U - index / 2U;
            if (weights[(int)row * 256 + (int)column] < 16384)
            {
              weights[(int)row * 256 + (int)column] += (short)increment;
              sum += increment;
            }
          }
        }
      }

      // Mirrors the lower half onto the upper half so the table stays symmetric after the
      // per-column changes.
      uint center = diameter << 7;
      for (column = 0; column < center; column++)
        weights[(int)(center + column)] = weights[(int)(center - column)];
      uint last = (diameter << 8) - 1U;
      weights[0] = weights[(int)last];
    }

    /// <summary>
    /// Radius 2 gives diameter 4, start -1 and 1024 entries. The array only grows, so a smaller
    /// radius reuses the larger buffer.
    /// </summary>
    internal void ChangeTreeNode(double filterRadius)
    {
      radius = filterRadius;
      diameter = (uint)Math.Ceiling(filterRadius) * 2U;
      start = -((int)(diameter / 2U) - 1);
      uint size = diameter << 8;
      if (size > weights.Length)
        weights = new short[(int)size];
    }

    /// <summary>
    /// Entry center ± i holds the kernel value at distance i / 256 times 16384, truncated, so only
    /// non-negative distances are sampled. With MenuItemManager, center is 512 and entry 512 gets
    /// 2/3 * 16384, truncated to 10922.
    /// </summary>
    internal void ReplaceEditor(ProcessInfo filter, bool normalize = true)
    {
      double filterRadius = filter.FindCommand;
      ChangeTreeNode(filterRadius);
      uint index;
      uint center = diameter << 7;
      for (index = 0; index < center; index++)
      {
        double x = index / 256.0;
        double weight = filter.ExtractEditor(x);
        weights[(int)(center + index)] = weights[(int)(center - index)] = (short)(weight * 16384.0);
      }

      uint last = (diameter << 8) - 1U;
      // The loop never reaches index 0 (center - index stays at least 1), so it copies the last
      // entry.
      weights[0] = weights[(int)last];
      if (normalize)
        FindSymbol();
    }
  }

  /// <summary>
  /// Kernel base class. lastPropStore is the radius that ReplaceEditor reads through FindCommand.
  /// The base ExtractEditor returns the distance itself.
  /// </summary>
  internal class ProcessInfo
  {
    protected double lastPropStore;

    internal double FindCommand
    {
      get { return lastPropStore; }
    }

    internal virtual double ExtractEditor(double x)
    {
      return x;
    }
  }

  internal class MenuItemManager : ProcessInfo
  {
    internal MenuItemManager()
    {
      lastPropStore = 2;
    }

    /// <summary>
    /// Gives 2/3 at 0, 1/6 at 1 and 0 at 2; at x = 1 the sum is (27 - 4*8 + 6*1) / 6.
    /// </summary>
    internal override double ExtractEditor(double x)
    {
      return 0.16666666666666666 * (CleanFunction(x + 2.0) - 4.0 * CleanFunction(x + 1.0) + 6.0 * CleanFunction(x) - 4.0 * CleanFunction(x - 1.0));
    }

    /// <summary>
    /// Truncated cube: x cubed for positive x, otherwise zero.
    /// </summary>
    private double CleanFunction(double x)
    {
      if (!(x <= 0.0))
        return x * x * x;
      return 0.0;
    }
  }

  /// <summary>
  /// Reads samples packed most-significant-first and clamps coordinates to the edges, so callers
  /// may read outside the image.
  /// </summary>
  internal class DirectoryEditor : MethodLoader
  {
    private int mask;

    private int pixelsPerByte;

    private int stride;

    private int bitsPerComponent;

    internal DirectoryEditor(PdfVisualImage image, IconSite site, AssistantTree filter, byte[] data, byte value)
        : base(image, site, filter, data, value)
    {
      idInitialized = 1;
      bitsPerComponent = image.BitsPerComponent;
      pixelsPerByte = 8 / bitsPerComponent;
      switch (bitsPerComponent)
      {
        case 1:
          mask = 1;
          // Row length in bytes, rounded up: 10 one-bit pixels take 2 bytes.
          stride = (this.nextFilter + 7) / 8;
          break;
        case 2:
          mask = 3;
          stride = (this.nextFilter + 3) / 4;
          break;
        case 4:
          mask = 15;
          stride = (this.nextFilter + 1) / 2;
          break;
        default:
          mask = byte.MaxValue;
          break;
      }
    }

    /// <summary>
    /// Clamps x to [0, nextFilter - 1] and y to [0, generatorID - 1]. Example at 2 bits with x = 5:
    /// the sample is in byte 1 of the row at position 1, shift is (4 - 1 - 1) * 2 = 4, and the
    /// result is (byte &gt;&gt; 4) &amp; 3.
    /// </summary>
    internal override int AllocateLine(int x, int y)
    {
      if (x < 0)
        x = 0;
      if (x >= nextFilter)
        x = nextFilter - 1;
      if (y < 0)
        y = 0;
      if (y >= generatorID)
        y = generatorID - 1;
      int offset = y * stride + x / pixelsPerByte;
      int position = x % pixelsPerByte;
      int shift = (pixelsPerByte - 1 - position) * bitsPerComponent;
      return this.userDataSet[offset] >> shift & mask;
    }

    /// <summary>
    /// Copies a width by height block into buffer, one byte per sample, row after row. It clamps
    /// like AllocateLine, so parts outside the image repeat border pixels.
    /// </summary>
    internal override void DeleteNetwork(int x, int y, int width, int height, byte[] buffer)
    {
      { int column, row;
        for (int line = 0; line < height; ++line)
        {
          row = y + line;
          if (row < 0)
            row = 0;
          if (row >= this.generatorID)
            row = this.generatorID - 1;
          for (int pixel = 0; pixel < width; ++pixel)
          {
            column = x + pixel;
            if (column < 0)
              column = 0;
            if (column >= this.nextFilter)
              column = this.nextFilter - 1;
            int offset = row * stride + column / pixelsPerByte;
            int position = column % pixelsPerByte;
            int shift = (pixelsPerByte - 1 - position) * bitsPerComponent;
            buffer[line * width + pixel] = (byte)(this.userDataSet[offset] >> shift & mask);
          }
        }
      }
    }
  }

  /// <summary>
  /// Holds the image, the site and a byte value, plus defaults of 128 and 0.5; both virtual hooks
  /// do nothing here.
  /// </summary>
  internal class FunctionSettings
  {
    protected const int parentOptions = 256;

    protected const int firstColor = 8;

    protected const int filterList = byte.MaxValue;

    protected IconSite idCount;

    protected PdfVisualImage containerList;

    protected int pathPosition = 128;

    protected int queryHeader = 128;

    protected double valuesSet = 0.5;

    protected double rootSyncObject = 0.5;

    protected int idInitialized;

    protected byte handlerMap;

    internal FunctionSettings(PdfVisualImage image, IconSite site, byte value)
    {
      containerList = image;
      idCount = site;
      handlerMap = value;
    }

    internal IconSite RebuildSymbol
    {
      get { return idCount; }
      set { idCount = value; }
    }

    internal PdfVisualImage BuildCondition
    {
      get { return containerList; }
    }

    internal virtual void DeployAssistant()
    {
    }

    internal virtual void ViewAssistant(int[] buffer, int x, int y, int width, int height)
    {
    }
  }

  /// <summary>
  /// Same packed-sample extraction as DirectoryEditor, but it reads the first strip of the image
  /// stream, takes the row length from image.Width and does not clamp, so x and y must lie inside
  /// the image.
  /// </summary>
  internal class FunctionAttribute : MethodInfo
  {
    private int mask;

    private int pixelsPerByte;

    private int stride;

    private int bitsPerComponent;

    internal FunctionAttribute(PdfVisualImage image, IconSite site, byte[] palette, byte value)
        : base(image, site, palette, value)
    {
      idInitialized = 1;
      bitsPerComponent = image.BitsPerComponent;
      pixelsPerByte = 8 / bitsPerComponent;
      switch (bitsPerComponent)
      {
        case 1:
          mask = 1;
          stride = (image.Width + 7) / 8;
          break;
        case 2:
          mask = 3;
          stride = (image.Width + 3) / 4;
          break;
        case 4:
          mask = 15;
          stride = (image.Width + 1) / 2;
          break;
        default:
          mask = byte.MaxValue;
          break;
      }
    }

    internal override int AllocateLine(int x, int y)
    {
      byte[] strip = (containerList.ImageStream as Core.PdfImageStream).Strips[0];
      int offset = y * stride + x / pixelsPerByte;
      int position = x % pixelsPerByte;
      int shift = (pixelsPerByte - 1 - position) * bitsPerComponent;
      return strip[offset] >> shift & mask;
    }
  }

  /// <summary>
  /// One byte per pixel from the first strip at y * Width + x, with no clamping; the base receives
  /// the image palette.
  /// </summary>
  internal class PaneType : MethodInfo
  {
    internal PaneType(PdfVisualImage image, IconSite site, byte value)
        : base(image, site, image.Palette, value)
    {
      idInitialized = 1;
    }

    internal override int AllocateLine(int x, int y)
    {
      return (containerList.ImageStream as Core.PdfImageStream).Strips[0][y * containerList.Width + x];
    }
  }
}
