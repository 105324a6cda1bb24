using System;

using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
  /// <summary>
  /// Converts path commands into coverage spans, optionally clipping the path to a box.
  /// </summary>
  internal class ContextList
  {
    /// <summary>
    /// The state of the current path
    /// </summary>
    enum PathState
    {
      Start,  // Waiting for the first visible point
      Open,   // A subpath is open
      Closed  // The subpath was closed
    }

    /// <summary>
    /// Path coordinates are fixed point with 8 fraction bits: One (256) is one unit, so 2.5 becomes
    /// 640 after scaling and truncation. Period and PeriodMask fold even-odd coverage.
    /// </summary>
    enum Scale
    {
      One = 256,
      Max = 255,
      Period = 512,
      PeriodMask = 511
    }

    private ViewSet viewSet;

    private MethoselneNoer methoselneNoer;

    private ReferenceQueue strokeState;

    private PackageToken strokePath;

    private PdfFillMode fillMode = PdfFillMode.NonZeroWinding;
    private int startX = 0;
    private int startY = 0;
    private int moveX;
    private int moveY;

    private int lastX;
    private int lastY;

    private int lastOutcode;

    private PathState state = PathState.Start;
    private MivaFen.Rendering.Core.BoundingBox clipBox = new MivaFen.Rendering.Core.BoundingBox();
    private bool clipping = false;

    private int currentY = 0;

    internal RegistryInvoker syncObjectInitialized;

    /// <summary>
    /// Create a new Rasterizer.
    /// </summary>
    /// <param name="edgeList">The edge list that receives the path segments.</param>
    internal ContextList(RegistryInvoker edgeList)
    {
      this.syncObjectInitialized = edgeList;
      this.viewSet = new ViewSet();
      this.methoselneNoer = new MethoselneNoer();
      this.strokeState = new ReferenceQueue(this.viewSet, this.methoselneNoer);
      this.strokePath = new PackageToken();
    }

    internal PdfFillMode CleanServer
    {
      set { this.fillMode = value; }
      get { return this.fillMode; }
    }

    /// <summary>
    /// Reset the Rasterizer for a new series of path commands.
    /// </summary>
    internal void BuildAction()
    {
      this.syncObjectInitialized.ShowPlugin();

      this.fillMode = PdfFillMode.NonZeroWinding;
      this.startX = 0;
      this.startY = 0;
      this.state = PathState.Start;
      this.clipping = false;
      this.state = PathState.Start;

      this.viewSet.ToggleView();
      this.methoselneNoer.ToggleView();
    }

    internal void GenerateServer(double xmin, double ymin, double xmax, double ymax)
    {
      // The clip box is scaled the same way as the points, so outcodes compare fixed point values
      // with fixed point values.
      this.clipBox.X1 = (int)(xmin * (int)Scale.One);
      this.clipBox.Y1 = (int)(ymin * (int)Scale.One);
      this.clipBox.X2 = (int)(xmax * (int)Scale.One);
      this.clipBox.Y2 = (int)(ymax * (int)Scale.One);
      this.clipping = true;
    }

    /// <summary>
    /// Processes a single path command.
    /// </summary>
    internal void EnableXmlFile(double x, double y, int command)
    {
      // Close is tested before move and line; any other command is ignored here.
      if (ToolbarService.GenerateServer(command))
      {
        this.PublishReference();
        return;
      }
      else if (ToolbarService.SortImage(command))
      {
        this.EditToolbar((int)(x * (int)Scale.One), (int)(y * (int)Scale.One));
        return;
      }
      else if (ToolbarService.BatchBuildDrive(command))
      {
        this.DisconnectBookmark((int)(x * (int)Scale.One), (int)(y * (int)Scale.One));
      }
    }

    // Move the (x, y) to a new point.
    internal void EditToolbar(int x, int y)
    {
      if (this.clipping)
      {
        // When the edge list reports SelectLine, the rasterizer is reset before the move is
        // handled; the fill mode and clipping are kept.
        if (this.syncObjectInitialized.SelectLine)
        {
          PdfFillMode mode = this.fillMode;
          this.BuildAction();
          this.fillMode = mode;
          this.clipping = true;
        }
        // An open subpath is closed first so its edge back to the start point reaches the edge
        // list.
        if (this.state == PathState.Open)
        {
          this.PublishReference();
        }
        // lastX and lastY seed the next clipped segment; moveX and moveY are where a later close
        // returns to.
        this.lastX = this.moveX = x;
        this.lastY = this.moveY = y;
        this.state = PathState.Start;
        this.lastOutcode = this.AddTextFile(x, y, this.clipBox);
        // A start point outside the box only records its outcode; the subpath opens when a later
        // segment first reaches the box.
        if (this.lastOutcode == 0)
        {
          this.InsertCommand(x, y);
          return;
        }
      }
      else
      {
        this.InsertCommand(x, y);
      }
    }

    // Process a straight line from the current point.
    internal void DisconnectBookmark(int x, int y)
    {
      if (this.clipping)
      {
        this.CheckIcon(x, y);
        return;
      }
      else
      {
        this.ShowContext(x, y);
      }
    }

    // Close path of current path
    internal void PublishReference()
    {
      // Closing anything but an open subpath has no effect, so a second close does nothing.
      if (this.state != PathState.Open)
      {
        return;
      }
      if (this.clipping)
      {
        // The closing segment goes through the clipper first so its inside part is emitted;
        // SearchDrive then joins back to startX/startY, the first point that was inside.
        this.CheckIcon(this.moveX, this.moveY);
      }
      this.SearchDrive();
    }

    /// <summary> Converts an accumulated coverage value into an alpha value according to the fill mode. </summary>
    /// <param name="coverage"> The accumulated coverage. </param>
    /// <param name="threshold"> Whether the alpha is reduced to fully opaque or fully transparent. </param>
    internal int CloneProcess(int coverage, bool threshold)
    {
      // Coverage carries 9 extra fraction bits, and its sign only follows winding direction, so
      // the magnitude is used. With winding, 300 becomes 255 after the clamp. Even-odd folds with
      // period 512: 600 gives 88 and 400 gives 112.
      int value = coverage >> 9;
      if (value < 0)
      {
        value = -value;
      }
      if (this.fillMode == MivaFen.Graphics.PdfFillMode.EvenOdd)
      {
        value &= (int)Scale.PeriodMask;
        if (value > (int)Scale.One)
        {
          value = 512 - value;
        }
      }
      if (threshold)
      {
        // Thresholding maps values above 127 to 255 and the rest to 0.
        value = value > 127 ? (int)Scale.Max : 0;
      }
      if (value > (int)Scale.Max)
      {
        value = (int)Scale.Max;
      }
      return value;
    }

    internal bool Deploy()
    {
      // Any open subpath is closed before the edge list is finalised, else its last edge would not
      // be added.
      PublishReference();

      this.syncObjectInitialized.GenerateServer();
      // False tells callers there is no row to render; otherwise currentY starts at the edge
      // list's pathInstance row.
      if (this.syncObjectInitialized.UnregisterStub == null)
      {
        return false;
      }
      this.currentY = this.syncObjectInitialized.pathInstance;
      return true;
    }

    /// <summary> Generates the spans. </summary>
    internal bool ClearPlugin(VectorSite site, bool threshold, double coverageScale)
    {
      // Stays true while rows remain; the method returns after each row that produced spans.
      bool doEvenOdd = true;
      while (doEvenOdd)
      {
        if (this.currentY > this.syncObjectInitialized.userDataAvailable)
        {
          doEvenOdd = false;
        }
        else
        {
          site.SortImage(this.currentY);

          {
            // Events sharing a versionID are merged: reasonHeader sums into idx for the cell at
            // that x, and colorInitialized adds to a coverage total that carries on to the right
            // across the whole row.
            DomainEventArgs @event = this.syncObjectInitialized.EnableXmlFile((uint)this.currentY);
            int scaled = 0, coverage = 0;
            while (@event != null)
            {
              int initXPos = @event.versionID;
              int idx = (int)(@event.reasonHeader);
              coverage += @event.colorInitialized;

              while ((@event = @event.currentData) != null)
              {
                if (@event.versionID != initXPos)
                {
                  break;
                }
                idx += (int)(@event.reasonHeader);
                coverage += @event.colorInitialized;
              }
              // A non-zero idx marks a partly covered cell: its alpha is the running coverage
              // minus idx, and the run after it starts one pixel later.
              if (idx != 0)
              {
                scaled = (int)(coverage * coverageScale);
                int alpha = this.CloneProcess((scaled << 9) - idx, threshold);
                if (alpha != 0)
                {
                  site.BatchBuildDrive(initXPos, alpha);
                }
                initXPos++;
              }
              // Pixels up to the next event's x all share the running coverage, so they are
              // written as one run.
              if (@event != null && @event.versionID > initXPos)
              {
                scaled = (int)(coverage * coverageScale);
                int alpha = this.CloneProcess(scaled << 9, threshold);
                if (alpha != 0)
                {
                  site.UnregisterStub(initXPos, (int)(@event.versionID - initXPos), alpha);
                }
              }
            }
          }
          // Returns as soon as a row holds spans so the caller can write it; rows without spans
          // are skipped.
          if (site.RebuildAssembly() != 0)
          {
            break;
          }
          this.currentY++;
        }
      }
      // The finished row's spans are multiplied by any mask before currentY moves on.
      if (doEvenOdd)
      {
        site.ReduceComponent(this.currentY);
        this.currentY++;
      }
      return doEvenOdd; // There are still more levels to process
    }

    internal void SplitAssistant(MemoryProvider provider, int initXPos = 0)
    {
      double xpos = 0, ypos = 0;
      provider.SelectBitmap(initXPos);
      int cmd;
      // Commands are read until ReduceComponent marks the end; initXPos is where reading starts.
      while (!ToolbarService.ReduceComponent(cmd = provider.SelectLine(ref xpos, ref ypos)))
      {
        this.EnableXmlFile(xpos, ypos, cmd);
      }
    }

    internal void SortWindow(PackageToken path, MivaFen.Graphics.PdfMatrix matrix)
    {
      double xpos = 0, ypos = 0;
      path.SelectBitmap(0);
      int cmd;
      while (!ToolbarService.ReduceComponent(cmd = path.SelectLine(ref xpos, ref ypos)))
      {
        // Points are transformed by matrix before the fixed point conversion.
        matrix.TransformPoint(ref xpos, ref ypos);
        EnableXmlFile(xpos, ypos, cmd);
      }
    }

    private void InsertCommand(int x, int y)
    {
      // Starting a subpath closes any open one first, so every subpath reaches the edge list
      // closed.
      if (this.state == PathState.Open)
      {
        this.SearchDrive();
      }
      this.syncObjectInitialized.CleanServer(x, y);
      this.startX = x;
      this.startY = y;
      this.state = PathState.Open;
    }

    private void ShowContext(int x, int y)
    {
      // Line segments before the first point of a subpath are dropped.
      if (this.state != PathState.Start)
      {
        this.syncObjectInitialized.BuildAction(x, y);
        this.state = PathState.Open;
      }
    }

    internal void SearchDrive()
    {
      if (this.state == PathState.Open)
      {
        // Joins the current point back to the subpath start; Closed still lets later lines draw,
        // but a second close is skipped.
        this.syncObjectInitialized.BuildAction(this.startX, this.startY);
        this.state = PathState.Closed;
      }
    }

    internal void CheckIcon(int x, int y)
    {
      // INSIDE = 0; RIGHT = 1; TOP = 2; LEFT = 4; BOTTOM = 8;
      int code = this.AddTextFile(x, y, this.clipBox);

      if (this.lastOutcode == code)
      {
        // This is NOT a multiple point case.
        if (code == 0)
        {
          // This is not a multiple point case
          // and the endpoint (x, y) is inside the clip region.
          if (this.state == PathState.Start)
          {
            this.InsertCommand(x, y);
          }
          else
          {
            this.ShowContext(x, y);
          }
        }
        // Otherwise the line has two endpoints outside the clip region on
        // the same side, and no part of the line is in the clip region.
      }
      else
      {
        // This is a multiple point line.
        int[] xx = { 0, 0, 0, 0 };
        int[] yy = { 0, 0, 0, 0 };

        // ChangeComponent writes at most three points, so four slots are enough.
        int count = this.ChangeComponent(this.lastX, this.lastY, x, y, this.clipBox, xx, yy);
        int i = 0;
        while (count-- > 0)
        {
          if (this.state == PathState.Start)
          {
            this.InsertCommand(xx[i], yy[i]);
          }
          else
          {
            this.ShowContext(xx[i], yy[i]);
          }
          i++;
        }
      }

      // The end point is stored even when outside, so the next segment starts from it.
      this.lastOutcode = code;
      this.lastX = x;
      this.lastY = y;
    }

    internal int AddTextFile(int x, int y, MivaFen.Rendering.Core.BoundingBox clip)
    {
      // INSIDE = 0; RIGHT = 1; TOP = 2; LEFT = 4; BOTTOM = 8;
      bool left = x < clip.X1;
      // Comparisons are strict, so a point on the box edge counts as inside. Example: x < X1 with
      // y > Y2 gives 4 | 2 = 6.
      bool bottom = y < clip.Y1;
      bool right = x > clip.X2;
      bool top = y > clip.Y2;
      return (right ? 1 : 0) | (top ? 2 : 0) | (left ? 4 : 0) | (bottom ? 8 : 0);
    }

    /// <summary>
    /// Parametric clip of (x0, y0)-(x1, y1) with t from 0 to 1; writes up to three points into
    /// xs/ys and returns how many. Besides crossings, it can emit a box corner such as (left,
    /// bottom), so the clipped outline follows the box edge.
    /// </summary>
    internal int ChangeComponent(int x0, int y0, int x1, int y1, MivaFen.Rendering.Core.BoundingBox clip, int[] xs, int[] ys)
    {
      int count = 0;
      double delta_x = (x1 - x0);
      double delta_y = (y1 - y0);
      int x = 0, y = 0;
      if (delta_x == 0d)
      {
        // A zero delta becomes a tiny signed value so the divisions give a huge t instead of
        // dividing by zero; the sign points toward X1.
        delta_x = x0 > clip.X1 ? -1.0E-30f : 1.0E-30f;
      }
      float left, right;
      // left and right are the entry and exit x edges for the direction of travel.
      if (delta_x > 0.0)
      {
        left = clip.X1;
        right = clip.X2;
      }
      else
      {
        left = clip.X2;
        right = clip.X1;
      }

      double xymin = (left - x0) / delta_x;
      if (delta_y == 0d)
      {
        delta_y = y0 > clip.Y1 ? -1.0E-30f : 1.0E-30f;
      }
      double bottom, top;
      if (delta_y > 0.0)
      {
        bottom = clip.Y1;
        top = clip.Y2;
      }
      else
      {
        bottom = clip.Y2;
        top = clip.Y1;
      }
      double ymin = (bottom - y0) / delta_y;
      double tmin1, tmin2;
      // tmin1 and tmin2 are the first and second entry parameters.
      if (xymin < ymin)
      {
        tmin1 = xymin;
        tmin2 = ymin;
      }
      else
      {
        tmin1 = ymin;
        tmin2 = xymin;
      }
      // Assertion: tmin1 <= tmin2

      if (tmin1 <= 1)
      {
        // The first boundary is crossed after the start point, so the entry corner is emitted.
        if (0 < tmin1)
        {
          xs[x] = (int)left;
          ys[y] = (int)bottom;
          x++; y++; count++;
        }

        if (tmin2 <= 1)
        {
          // The line has crossed at least one boundary.
          // The lines ends either before or in the concave angle at the corner.
          double range = (right - x0) / delta_x;
          // range and ymax are the exit parameters; tmax is the earlier one.
          double ymax = (top - y0) / delta_y;
          double tmax = range < ymax ? range : ymax;
          if (tmin2 > 0 || tmax > 0)
          {
            // tmin2 <= tmax means the segment passes through the box; otherwise it passes by a
            // corner, which is emitted instead.
            if (tmin2 <= tmax)
            {
              if (tmin2 > 0)
              {
                if (xymin > ymin)
                {
                  // x = left
                  xs[x] = (int)(left + 0.5);
                  // Adding 0.5 before the cast rounds to nearest for non-negative values.
                  ys[y] = (int)(y0 + delta_y * xymin + 0.5);
                }
                else
                {
                  // y = bottom
                  xs[x] = (int)(x0 + delta_x * ymin + 0.5);
                  ys[y] = (int)(bottom + 0.5);
                }
                x++; y++; count++;
              }
              // Leaving before t = 1 emits the exit crossing; otherwise the end point is inside
              // and kept as given.
              if (tmax < 1)
              {
                // There is a truncation between P1 and P2
                if (range < ymax)
                {
                  // x = right
                  xs[x] = (int)(right + 0.5);
                  ys[y] = (int)(y0 + delta_y * range + 0.5);
                }
                else
                {
                  // y = top
                  xs[x] = (int)(x0 + delta_x * ymax + 0.5);
                  ys[y] = (int)(top + 0.5);
                }
              }
              else
              {
                // truncation between P1 and P0
                xs[x] = x1;
                ys[y] = y1;
              }
              x++; y++; count++;
            }
            else
            {
              // This is the case where stepping along P1P0 followed the Ymin boundary,
              // hitting at the far side of the concave angle made by the clip corner.
              if (xymin > ymin)
              {
                // x = left
                xs[x] = (int)(left + 0.5);
                ys[y] = (int)(top + 0.5);
              }
              else
              {
                // y = bottom
                xs[x] = (int)(right + 0.5);
                ys[y] = (int)(bottom + 0.5);
              }
              x++; y++; count++;
            }
          }
        }
      }
      return (count);
    }

    internal double CloneIcon(MemoryProvider provider, MivaFen.Rendering.Core.StrokeContext context, MivaFen.Graphics.PdfMatrix matrix, double xmin = 1.0, bool stroke = false, bool scaleDownLargeWidth = false)
    {
      double effectiveWidth = BitmapScope.ConnectDatabase(matrix);
      double adjustedLineWidth = context.LineWidth;
      // Widths under 0.3 after scaling by effectiveWidth become one scaled unit: effectiveWidth 2
      // and width 0.1 give 0.2, so the width becomes 0.5.
      if (adjustedLineWidth * effectiveWidth < 0.3)
      {
        adjustedLineWidth = 1.0 / effectiveWidth;
      }

      // scaleDownLargeWidth shrinks widths of 1.0 or more by 30%, so 2.0 becomes 1.4.
      if (adjustedLineWidth >= 1.0 && scaleDownLargeWidth)
      {
        adjustedLineWidth *= 0.7;
      }

      if (context.DashPattern == null || context.DashPattern.Length == 0)
      {
        this.strokeState.UncheckConnection();
        this.strokeState.DisablePane = context.LineJoin;
        this.strokeState.BatchBuildDatabase = context.LineCap;
        this.strokeState.ChangeComponent = (float)context.MiterLimit;
        this.strokeState.AddTextFile = (float)adjustedLineWidth;
        this.strokePath.BatchBuildDrive(provider, this.strokeState);
        this.SortWindow(this.strokePath, matrix);
      }
      else
      {
        // From the PDF specs:
        // The dash phase shall be used as the starting point in the dash array pattern. Elements in the
        // array shall be accumulated until the total length is greater than or equal to the dash phase
        // value. (If the dash phase is greater than or equal to the total length of the array, elements
        // in the array shall continue to be accumulated until the cumulative total exceeds the dash
        // phase.) The remaining amount of the last element accumulated shall be used as an initial
        // dash length, instead of using the complete element.
        // From this spec, we know that the dashArray may contain an odd number of dashes.
        // An odd number of dashes is therefore equal to the dash array pattern concatenated together,
        // which results in an even number of dashes.
        OutlineSite stroker = new OutlineSite();
        double[] dashes = context.DashPattern;
        // An odd dash array is repeated once to get an even count: [3] becomes [3, 3], and [2, 1,
        // 4] becomes [2, 1, 4, 2, 1, 4].
        if (dashes.Length % 2 == 1)
        {
          double[] oddEven = new double[dashes.Length * 2];
          Array.Copy(dashes, 0, oddEven, 0, dashes.Length);
          Array.Copy(dashes, 0, oddEven, dashes.Length, dashes.Length);
          dashes = oddEven;
        }

        for (int i = 0; i < dashes.Length; i += 2)
        {
          double dashLen = dashes[i];
          // Dashes of about zero length get length 0.1 and negative gaps become 0; every length
          // and the phase are scaled by xmin.
          if (dashLen <= 1E-06f)
          {
            dashLen = 0.10000000149011612d;
          }
          double gapLen = dashes[i + 1];
          if (gapLen < 0)
          {
            gapLen = 0;
          }
          stroker.InsertCommand(dashLen * xmin, gapLen * xmin);
        }
        stroker.ShowContext(context.DashPhase * xmin);
        this.strokeState.UncheckConnection();
        this.strokeState.DisablePane = context.LineJoin;
        this.strokeState.BatchBuildDatabase = context.LineCap;
        this.strokeState.ChangeComponent = (float)context.MiterLimit;
        this.strokeState.AddTextFile = (float)adjustedLineWidth;
        // Dashes are cut first into a separate path, which is then stroked with the same settings
        // as the solid case.
        PackageToken stroked = new PackageToken();
        stroked.BatchBuildDrive(provider, stroker);
        this.strokePath.BatchBuildDrive(stroked, this.strokeState);
        this.SortWindow(this.strokePath, matrix);
      }

      // Returns 2.5 for lines under 0.1 that stay under 0.75 after adjustment and scaling, unless
      // widths were scaled down; otherwise 1.0.
      if (context.LineWidth < 0.1 && adjustedLineWidth * effectiveWidth < 0.75 && !scaleDownLargeWidth)
        return 2.5;
      return 1.0;
    }
  }
}
