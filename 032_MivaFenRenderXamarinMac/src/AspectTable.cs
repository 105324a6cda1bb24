using System;

namespace MivaFen.Render.Xamarin.Mac
{
  /// <summary>
  /// Accumulates the cells an outline crosses on a 1/256-subpixel grid, then sorts them into lists
  /// per row.
  /// </summary>
  internal class AspectTable
  {
    private MemoryOptions nodePosition;
    private DriveQueue childLog;
    private int childMessage, versionDisposed;
    internal int urlCount, currentSyncObject, handlerDisposed, timerCache;
    private bool sessionAvailable;
    private MemoryOptions timerMap, rootQuery;
    private MemoryOptions[] activeTimer;

    internal AspectTable(DriveQueue nodePosition)
    {
      // Sentinel head of the cell chain; timerMap points to its tail.
      rootQuery = new MemoryOptions(short.MaxValue, short.MaxValue, 0, 0);
      childLog = nodePosition;
      activeTimer = new MemoryOptions[0];

      GenerateComponent();
    }

    internal bool UnregisterStub { get { return sessionAvailable; } }
    /// <summary>
    /// urlCount stays at int.MaxValue until some cell is registered.
    /// </summary>
    internal bool RegisterToolbar { get { return !(urlCount == int.MaxValue); } }
    internal MemoryOptions DisposeMenu { get { return rootQuery.handlerDisposed; } }

    /// <summary>
    /// Moves to cell (x, y); the previous cell is linked only if it carries coverage, and the
    /// tracked extents grow to include the new cell.
    /// </summary>
    private void RegisterActivator(int nodePosition, int childLog)
    {
      if (this.nodePosition.nodePosition != nodePosition || this.nodePosition.childLog != childLog)
      {
        // Fill the gap 
        ResolveImage();

        // New grid 
        this.nodePosition = this.childLog.RemoveCondition(nodePosition, childLog, 0, 0);

        // Update grid 
        if (nodePosition < urlCount)
          urlCount = nodePosition;
        if (nodePosition > handlerDisposed)
          handlerDisposed = nodePosition;
        if (childLog < currentSyncObject)
          currentSyncObject = childLog;
        if (childLog > timerCache)
          timerCache = childLog;
      }
    }


    private void ResolveImage()
    {
      // Empty cells are never linked, so they are never drawn.
      if (this.nodePosition.versionDisposed != 0 || this.nodePosition.childMessage != 0)
      {
        timerMap.handlerDisposed = nodePosition;
        timerMap = nodePosition;
      }
    }


    /// <summary>
    /// Spreads one edge segment within a single pixel row across the columns it crosses; the high
    /// bits of x are the column and the low 8 bits the fraction.
    /// </summary>
    private void UpdateCommand(int nodePosition, int childLog, int childMessage, int versionDisposed, int urlCount)
    {
      int iycTop = (childLog >> 8);
      int iycBot = (versionDisposed >> 8);
      int ixcLeft = (childLog & 255);
      int ixcRight = (versionDisposed & 255);

      if (childMessage == urlCount)
      {
        RegisterActivator(iycBot, nodePosition);
        return;
      }

      int dx;
      if (iycTop == iycBot)
      {
        dx = urlCount - childMessage;
        this.nodePosition.ProcessMemory(dx, (ixcLeft + ixcRight) * dx);
        return;
      }

      // Covers the part of the first column; the slope direction decides whether the fraction is
      // measured from 0 or from 256.
      int WdivDy = (256 - ixcLeft) * (urlCount - childMessage);
      int lev = 256;

      int denominator = versionDisposed - childLog;

      int i_increment = 1;

      if (denominator < 0)
      {
        WdivDy = (ixcLeft) * (urlCount - childMessage);
        lev = 0;
        i_increment = -1;
        denominator = -denominator;
      }

      dx = WdivDy / denominator;

      int numerator;

      // Floor division: a negative remainder pulls dx down by one, so the error term stays in [0,
      // denominator).
      int remainder = WdivDy % denominator;
      if (remainder < 0)
      {
        dx--;
        remainder += denominator;
      }

      this.nodePosition.ProcessMemory(dx, (ixcLeft + lev) * dx);

      iycTop += i_increment;
      RegisterActivator(iycTop, nodePosition);
      childMessage += dx;

      if (iycTop != iycBot)
      {
        // Step per full column, carried with the remainder so the rounding errors never build up.
        WdivDy = 256 * (urlCount - childMessage + dx);
        numerator = WdivDy / denominator;

        int r0 = WdivDy % denominator;
        if (r0 < 0)
        {
          numerator--;
          r0 += denominator;
        }

        remainder -= denominator;

        while (iycTop != iycBot)
        {
          dx = numerator;

          remainder += r0;
          if (remainder >= 0)
          {
            remainder -= denominator;
            dx++;
          }

          this.nodePosition.ProcessMemory(dx, 256 * dx);

          childMessage += dx;
          iycTop += i_increment;
          RegisterActivator(iycTop, nodePosition);
        }
      }

      dx = urlCount - childMessage;
      this.nodePosition.ProcessMemory(dx, (ixcRight + 256 - lev) * dx);
    }

    private void RemoveOutline(int nodePosition, int childLog, int childMessage, int versionDisposed)
    {
      const int quarter_of_max_gap = 1 << 22;
      // If the difference between two limits X corresponds to half a pixel or less, we 
      // fill the gap by extending the end of the shapes 
      int limit = childMessage - nodePosition;
      // Segments spanning 2^22 subpixels or more are split in half first, which keeps the products
      // such as 256 * limit from overflowing int.
      if (limit >= quarter_of_max_gap || limit <= -quarter_of_max_gap)
      {
        // If the gap between X1 and X2 is too high, 
        // we subdivide the path in 2 parts of equal length 
        int xc = (nodePosition + childMessage) >> 1;
        int yc = (childLog + versionDisposed) >> 1;

        // And recursively add the 2 parts 
        RemoveOutline(nodePosition, childLog, xc, yc);
        RemoveOutline(xc, yc, childMessage, versionDisposed);
        return;
      }
      int dy = versionDisposed - childLog;

      /* compute indices and fractions of each end point */
      int iycTop = childLog >> 8;
      int ycBot = versionDisposed >> 8;

      int ixcLeft = childLog & 255;
      int ixcRight = versionDisposed & 255;

      /* If iycTop and iycBot are already equal, call the scanline  */
      /* conversion routine directly.                               */
      if (iycTop == ycBot)
      {
        UpdateCommand(iycTop, nodePosition, ixcLeft, childMessage, ixcRight);
        return;
      }

      int i_increment = 1;

      int X1, X2;
      int u, v;

      // A vertical edge covers the same column on every row, so each row adds the same area.
      if (limit == 0)
      {
        int xColumnIndex = nodePosition >> 8;
        int xtest = nodePosition - (xColumnIndex << 8);
        xtest <<= 1;

        X1 = X2 = (1 << 8);

        if (dy < 0)
        {
          X1 = X2 = 0;
          i_increment = -1;
        }

        this.nodePosition.ProcessMemory(X1 - ixcLeft, xtest * (X1 - ixcLeft));
        /* All lines start and end at pixel starts or ends, meaning */
        /* integration always produces a full pixel to produce the */
        /* gap for the bot pixel.  */
        iycTop += i_increment;
        RegisterActivator(xColumnIndex, iycTop);
        v = X1 + X2 - 256;
        int vtest = xtest * v;
        while (iycTop != ycBot)
        {
          this.nodePosition.AllocateToolbox(v, vtest);
          iycTop += i_increment;
          RegisterActivator(xColumnIndex, iycTop);
        }
        v = ixcRight - 256 + X1;
        this.nodePosition.ProcessMemory(v, xtest * v);
        return;
      }


      /* compute the width of the 'walls' to build on both sides of the current */
      /* grid outline.                                                          */
      v = (256 - ixcLeft) * limit;
      X1 = 256;

      if (dy < 0)
      {
        /* inverse the sense of slope in wall drawing */
        v = (ixcLeft) * limit;
        X1 = 0;
        i_increment = -1;
        dy = -dy;
      }

      // u floors the x step across the partial first row; modv keeps the remainder non-negative.
      u = v / dy;
      int modv = v % dy;
      if (modv < 0)
      {
        u--;
        modv += dy;
      }

      X2 = nodePosition + u;

      /* Compute the wall on the left-hand side "X1->X2" at the START of	 */
      /* the current full pixel line.  We're going to integrate the value of */
      /* the pixel sub-area to extrapolate that of the full pixel. !!        */
      UpdateCommand(iycTop, nodePosition, ixcLeft, X2, X1);

      iycTop += i_increment;
      RegisterActivator(X2 >> 8, iycTop);

      if (iycTop != ycBot)
      {
        /* now, act as if this were a regular scanline conversion routine */

        /* compute the 'true' destination width side of the wall */
        v = (256) * limit;
        int intFraction = v / dy;
        int module = v % dy;

        /* Round towards 0, this time !!! */
        if (module < 0)
        {
          intFraction--;
          module += dy;
        }

        // Biasing the error by -dy lets the test against 0 decide when to add the extra unit.
        modv -= dy;

        /* And integrate it from now on. */
        while (iycTop != ycBot)
        {
          u = intFraction;
          modv += module;

          if (modv >= 0)
          {
            modv -= dy;
            u++;
          }

          int X3 = X2 + u;
          UpdateCommand(iycTop, X2, 256 - X1, X3, X1);
          X2 = X3;

          iycTop += i_increment;
          RegisterActivator(X2 >> 8, iycTop);
        }
      }
      UpdateCommand(iycTop, X2, 256 - X1, childMessage, ixcRight);
    }

    /// <summary>
    /// Resets to an empty outline with the extents inverted, so the first cell sets them.
    /// </summary>
    internal void GenerateComponent()
    {
      rootQuery.handlerDisposed = null;
      timerMap = rootQuery;
      System.Array.Clear(activeTimer, 0, activeTimer.Length);
      this.nodePosition = childLog.RemoveCondition(short.MaxValue, short.MaxValue, 0, 0);
      childMessage = 0;
      versionDisposed = 0;
      urlCount = int.MaxValue;
      handlerDisposed = int.MinValue;
      currentSyncObject = int.MaxValue;
      timerCache = int.MinValue;
      sessionAvailable = false;
    }


    /// <summary>
    /// Starts a new contour; once the rows have been sorted, a new outline first clears the old
    /// state.
    /// </summary>
    internal void ExitClient(int nodePosition, int childLog)
    {
      if (sessionAvailable)
        GenerateComponent();

      RegisterActivator(nodePosition >> 8, childLog >> 8);
      childMessage = nodePosition;
      versionDisposed = childLog;
    }

    internal void CleanToolbox(int nodePosition, int childLog)
    {
      RemoveOutline(childMessage, versionDisposed, nodePosition, childLog);
      childMessage = nodePosition;
      versionDisposed = childLog;
      sessionAvailable = false;
    }

    /// <summary>
    /// Sorts the cells into rows, each row a list kept in ascending x order; does nothing after it
    /// has already run or when there are no cells.
    /// </summary>
    internal void ReduceWindow()
    {
      if (sessionAvailable) return;

      ResolveImage();
      if (rootQuery.handlerDisposed == null) return;
      if (timerCache < currentSyncObject) return;

      // One slot per row between the lowest and highest rows; the array is only ever enlarged,
      // never shrunk.
      int delta = timerCache - currentSyncObject + 1;
      if (activeTimer.Length < delta)
        activeTimer = new MemoryOptions[delta];

      for (var g = rootQuery.handlerDisposed; g != null; g = g.handlerDisposed)
      {
        if (activeTimer[g.childLog - currentSyncObject] == null)
        {
          activeTimer[g.childLog - currentSyncObject] = g;
        }
        else
        {
          MemoryOptions shape, shapePrevious = null;
          for (shape = activeTimer[g.childLog - currentSyncObject]; shape != null && shape.nodePosition < g.nodePosition; shape = shape.urlCount)
            shapePrevious = shape;
          if (shapePrevious == null)
          {
            g.urlCount = shape;
            activeTimer[g.childLog - currentSyncObject] = g;
          }
          else
          {
            shapePrevious.urlCount = g;
            g.urlCount = shape;
          }
        }
      }
      sessionAvailable = true;
    }

    internal MemoryOptions ListIcon(uint nodePosition)
    {
      // Row lookup relative to the top row; a row outside the stored range throws.
      return activeTimer[(long)nodePosition - currentSyncObject];
    }

  }
}
