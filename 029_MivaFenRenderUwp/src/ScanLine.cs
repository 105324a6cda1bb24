using System;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
  /// <summary> Pixel intensity coverage cell storage for rasterizing 8 bit opacity images. </summary>
  internal class ScanLine
  {
    private int originX;
    private int capacity;
    private int lastX;
    private int currentY;

    private int spanCount;
    private int offset;

    private IMaskRenderingSurface mask;

    internal bool Aliased;
    internal AlphaMask AlphaMask;

    internal byte[] Covers;
    internal ScanlineSpan[] Spans;

    internal int Color;

    /// <summary> Constructor. </summary>
    internal ScanLine()
    {
      originX = 0;
      capacity = 0;
      // Far from any real x, so the first pixel of a row always opens a new span; the margin keeps
      // lastX + 1 from overflowing.
      lastX = Int32.MaxValue - 15;
      Covers = null;
      Spans = null;
      spanCount = 0;
      offset = 0;
    }

    internal void Reset(int minX, int maxX, IMaskRenderingSurface maskSurface)
    {
      this.mask = maskSurface;
      this.offset = 0;
      // One more slot than the pixel count, since spans start at index 1: minX 10 and maxX 19 give
      // 11.
      int needed = maxX - minX + 2;
      if (needed > this.capacity)
      {
        // With a mask, coverage goes into the mask and no byte row is kept. On growth, span
        // objects are copied and only the new slots are created.
        this.Covers = maskSurface == null ? (new byte[needed]) : null;
        ScanlineSpan[] buf = new ScanlineSpan[needed];
        if (Spans == null)
        {
          Spans = buf;
        }
        else
        {
          Array.Copy(Spans, buf, Spans.Length);
          Spans = buf;
        }
        for (int i = this.capacity; i < needed; i++)
        {
          Spans[i] = new ScanlineSpan();
        }
        this.capacity = needed;
      }
      else if (Covers == null && maskSurface == null)
      {
        Covers = new byte[this.capacity];
      }
      this.lastX = Int32.MaxValue - 15;
      this.originX = minX;
      spanCount = 0;
    }

    internal void AddCell(int x, int alpha)
    {
      // Aliased forces full opacity.
      if (Aliased)
        alpha = 255;

      // Update coordinates
      x -= this.originX;

      if (this.mask != null)
      {
        int idx = this.mask.GetIndexForPixel(x, currentY, this.mask.MaskBounds.X1 - this.originX, this.mask.MaskBounds.Y1, this.mask.MaskBounds.Width);
        byte[] line = this.mask.GetMaskLine(x, currentY);
        line[idx] = (byte)alpha;
      }
      else
      {
        Covers[this.offset + x] = (byte)alpha;
      }

      // A pixel right after the previous one extends the current span, else a new span opens with
      // the absolute x in x and the row offset in coverOffset; merging relies on
      // calls going left to right.
      if (x == (lastX + 1))
      {
        Spans[spanCount].length++;
      }
      else
      {
        spanCount++;
        Spans[spanCount].x = x + this.originX;
        Spans[spanCount].length = 1;
        Spans[spanCount].coverOffset = x;
      }
      lastX = x;
    }

    internal void AddSpan(int x, int length, int alpha)
    {
      if (Aliased)
        alpha = 255;

      // Update coordinates
      x -= this.originX;

      if (this.mask != null)
      {
        int idx = this.mask.GetIndexForPixel(x, currentY, this.mask.MaskBounds.X1 - this.originX, this.mask.MaskBounds.Y1, this.mask.MaskBounds.Width);
        ByteArrayFill.Fill(this.mask.GetMaskLine(x, currentY), idx, (byte)alpha, length);
      }
      else
      {
        ByteArrayFill.Fill(Covers, (offset + x), (byte)alpha, length);
      }

      if (x == (this.lastX + 1))
      {
        Spans[spanCount].length += length;
      }
      else
      {
        spanCount++;
        Spans[spanCount].x = x + this.originX;
        Spans[spanCount].length = length;
        Spans[spanCount].coverOffset = x;
      }

      // lastX ends at the last pixel of the run: x 5 with length 3 leaves 7.
      this.lastX = x + length - 1;
    }

    /// <summary>
    /// Each covered pixel is multiplied by the AlphaMask mask value as (255 + a * m) &gt;&gt;
    /// 8, so 255 and 255 give 255, 128 and 128 give 64, and m 0 gives 0.
    /// </summary>
    internal void Finish(int y)
    {
      currentY = y;
      if (AlphaMask != null)
      {
        if (mask != null) // 8bit mask provided
        {
          int alpha, indexIntoMask;
          byte[] lineOfMask;
          int towrite, i;
          for (i = 1; i <= this.SpanCount(); i++)
          {
            // The mask branch indexes by absolute x and mask bounds; the byte row branch uses the
            // relative offset in coverOffset.
            indexIntoMask = mask.GetIndexForPixel(Spans[i].x, y, mask.MaskBounds.X1, mask.MaskBounds.Y1, mask.MaskBounds.Width);
            lineOfMask = mask.GetMaskLine(Spans[i].x, y);
            alpha = AlphaMask.GetIndex(Spans[i].x, y);
            byte[] maskLineOfInterest1 = AlphaMask.GetLine(y);
            for (towrite = 0; towrite < Spans[i].length; towrite++)
            {
              lineOfMask[indexIntoMask + towrite] = (byte)(((255 + (lineOfMask[indexIntoMask + towrite] * maskLineOfInterest1[alpha + towrite])) >> 8));
            }
          }
        }
        else
        {
          int alpha;
          byte[] maskLineOfInterest2;
          int towrite, i;
          for (i = 1; i <= this.SpanCount(); i++)
          {
            alpha = AlphaMask.GetIndex(Spans[i].x, y);
            maskLineOfInterest2 = AlphaMask.GetLine(y);
            for (towrite = 0; towrite < Spans[i].length; towrite++)
            {
              Covers[offset + Spans[i].coverOffset + towrite] = (byte)(((255 + (Covers[offset + Spans[i].coverOffset + towrite] * maskLineOfInterest2[alpha + towrite])) >> 8));
            }
          }
        }
      }
    }

    internal void ResetSpans(int y)
    {
      // Starts an empty span list for row y.
      lastX = Int32.MaxValue - 15;
      spanCount = 0;
      currentY = y;
    }

    /// <summary> Returns the y coordinate of the current pixel intensity coverage cell storage. </summary>
    /// <value> The y coordinate. </value>
    internal int Y { get { return currentY; } }

    /// <summary> Returns the number of spans of the current pixel intensity coverage cell storage. </summary>
    /// <value> The number of spans. </value>
    internal int SpanCount()
    {
      return (spanCount);
    }
  }
}
