/*
 * Rubber-band rectangle selection on one page. A left press records start and end points relative
 * to the page offset, each move clamps the pointer into the page and repaints the area covered by
 * the old and new rectangle, and the release repaints once more and raises GenerateStub when the
 * rectangle has positive width and height. A right-button ExitStream inside that rectangle raises
 * DeployPath with it. Zoom changes rescale every stored coordinate by the ratio of new to old
 * zoom.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.View.Win
{
  internal class NodeResolver:FormInfo
  {
    /// <summary>
    /// Renderer built in the constructor and used by QuoteDeployment to draw the rectangle.
    /// </summary>
    private MemoryOptions selectionRenderer;

    private bool isSelecting;

    /// <summary>
    /// Start and end are kept relative to the page's ExitStream and ConnectAspect offsets, not in
    /// view coordinates.
    /// </summary>
    private Point startPoint;
    private Point endPoint;

    /// <summary>
    /// Last drawn rectangle in view coordinates; RedrawSelection repaints at least this area so the
    /// old outline disappears.
    /// </summary>
    private Rectangle selectionRectangle;

    private PathVisualAppearance appearance;

    /// <summary>
    /// When true the rectangle is still drawn after release; otherwise it is drawn only while
    /// dragging.
    /// </summary>
    private bool keepVisible;

    internal NodeResolver(PdfDocumentView view, PathVisualAppearance appearance, bool keepVisible):base(view)
    {
      this.selectionRectangle = new Rectangle();
      this.appearance = appearance;
      this.keepVisible = keepVisible;

      // view is dereferenced here, so it must not be null.
      this.selectionRenderer = MemoryOptions.BatchBuildAction(view.ResizeHandleStyle, 0, 12);
    }

    /// <summary>
    /// Returns true for a non-left button outside the selection; in every other case it returns
    /// true only when start and end are equal, that is, when the press has not been dragged.
    /// </summary>
    internal override bool SortSymbol(Point point, MouseButtons button)
    {
      bool tmp_result = false;

      if (button != MouseButtons.Left && !this.selectionRectangle.Contains(point))
      {
        tmp_result = true;
      }
      else
      {
        tmp_result = this.startPoint.X == this.endPoint.X && this.startPoint.Y == this.endPoint.Y;
      }

      return tmp_result;
    }

    internal override void ExitStream(PartitionSerializer page, Point point, MouseButtons button)
    {
      // Acts only on a right button inside a selection with positive width and height.
      if (this.selectionRectangle.Width > 0)
      {
        if (this.selectionRectangle.Height > 0)
        {
          if (this.selectionRectangle.Contains(point))
          {
            if (button == MouseButtons.Right)
            {
              // The event carries both the view rectangle and the PdfVisualRectangle that the
              // page's QuoteConfig returns for it.
              Pdf.Graphics.PdfVisualRectangle tmp_visualRectangle = this.uriCount.QuoteConfig(this.selectionRectangle);

              PdfRectangleSelectEventArgs tmp_eventArgs = new PdfRectangleSelectEventArgs(this.uriCount.FormatWindow, this.selectionRectangle, tmp_visualRectangle);

              this.idCache.DeployPath(tmp_eventArgs);
            }
          }
        }
      }
    }

    internal override void AddCondition(PartitionSerializer page, Point point, MouseButtons button)
    {
      if (button == MouseButtons.Left)
      {
        if (page != null)
        {
          this.isSelecting = true;

          this.uriCount = page;

          // Example: a press at (150,260) on a page at ExitStream 100 and ConnectAspect 200 stores
          // (50,60) as both points.
          this.startPoint = new Point(point.X - this.uriCount.ExitStream, point.Y - this.uriCount.ConnectAspect);
          this.endPoint = new Point(point.X - this.uriCount.ExitStream, point.Y - this.uriCount.ConnectAspect);
        }
      }
    }

    internal override void FormatDeployment(PartitionSerializer page, Point point, MouseButtons button)
    {
      if (this.isSelecting)
      {
        // Clamping keeps the end point on the page even when the pointer leaves it.
        point = this.FormatEditor(point);

        this.endPoint.X = point.X - this.uriCount.ExitStream;
        this.endPoint.Y = point.Y - this.uriCount.ConnectAspect;

        this.RedrawSelection(page, point, true);
      }
    }

    internal override void HideStream(PartitionSerializer page, Point point, MouseButtons button)
    {
      if (this.isSelecting)
      {
        this.isSelecting = false;

        point = this.FormatEditor(point);

        this.endPoint.X = point.X - this.uriCount.ExitStream;
        this.endPoint.Y = point.Y - this.uriCount.ConnectAspect;

        // The final redraw draws the rectangle only when keepVisible is set, so a non-persistent
        // selection is erased from the screen.
        this.RedrawSelection(this.uriCount, point, this.keepVisible);

        // RedrawSelection has already stored the released rectangle, so this size check uses the
        // final extent.
        if (this.selectionRectangle.Width > 0)
        {
          if (this.selectionRectangle.Height > 0)
          {
            Pdf.Graphics.PdfVisualRectangle tmp_vVisualRectangle = this.uriCount.QuoteConfig(this.selectionRectangle);

            PdfRectangleSelectEventArgs tmp_eventArgs = new PdfRectangleSelectEventArgs(this.uriCount.FormatWindow, this.selectionRectangle, tmp_vVisualRectangle);

            this.idCache.GenerateStub(tmp_eventArgs);
          }
        }
      }
    }

    /// <summary>
    /// Turns the two points into a view rectangle, repaints the area it and the previous rectangle
    /// cover, then stores it as the new selection.
    /// </summary>
    private void RedrawSelection(PartitionSerializer page, Point point, bool drawSelection)
    {

      int tmp_x = this.startPoint.X + this.uriCount.ExitStream;
      int tmp_width = this.endPoint.X - this.startPoint.X;

      // Dragging left gives a negative width, so the end point becomes the left edge. Example:
      // start X 10, end X 4 and ExitStream 100 give x 104 and width 6; the height below is handled
      // the same way.
      if (tmp_width < 0)
      {
        tmp_x = this.endPoint.X + this.uriCount.ExitStream;
        tmp_width = -tmp_width;
      }

      int tmp_y = this.startPoint.Y + this.uriCount.ConnectAspect;
      int tmp_height = this.endPoint.Y - this.startPoint.Y;

      if (tmp_height < 0)
      {
        tmp_y = this.endPoint.Y + this.uriCount.ConnectAspect;
        tmp_height = -tmp_height;
      }

      Rectangle tmp_r = new Rectangle(tmp_x, tmp_y, tmp_width, tmp_height);

      // The repaint area is the union of the old and new rectangles, so the strip the rectangle
      // just left is redrawn too.
      if (!this.selectionRectangle.IsEmpty)
      {
        if (!this.selectionRectangle.Contains(tmp_r))
        {
          this.selectionRectangle = Rectangle.Union(this.selectionRectangle, tmp_r);
        }
      }
      else
      {
        this.selectionRectangle = tmp_r;
      }

      int tmp_offset = 0;

      if (this.appearance.Outline != null)
      {
        // The margin covers the outline stroke; an outline width of 2 gives (int)7.5 = 7 pixels on
        // each side.
        tmp_offset = (int)(this.appearance.Outline.Width + 5.5);
      }
      // Math.Max keeps the bitmap at least 1 by 1 pixel when the area is empty.
      using (Bitmap tmp_bitmap = new Bitmap(Math.Max(1, this.selectionRectangle.Width + 2 * tmp_offset), Math.Max(1, this.selectionRectangle.Height + 2 * tmp_offset), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
      {
        using (System.Drawing.Graphics tmp_g = System.Drawing.Graphics.FromImage(tmp_bitmap))
        {
          // Shifts view coordinates so the padded area's top-left corner lands at the bitmap
          // origin.
          tmp_g.TranslateTransform(-this.selectionRectangle.X + tmp_offset, -this.selectionRectangle.Y + tmp_offset);

          // The page's DeleteDialog is drawn for the padded area first and the rectangle on top of
          // it, so the bitmap holds the finished image.
          this.uriCount.DeleteDialog(tmp_g, new Rectangle(this.selectionRectangle.X - tmp_offset, this.selectionRectangle.Y - tmp_offset, this.selectionRectangle.Width + 2 * tmp_offset, this.selectionRectangle.Height + 2 * tmp_offset), false, null);

          if (drawSelection)
          {
            this.QuoteDeployment(tmp_g);
          }
        }

        // The finished bitmap is copied onto the view in one draw at the padded area's corner.
        using (System.Drawing.Graphics tmp_g = this.idCache.CreateGraphics())
        {
          tmp_g.DrawImageUnscaled(tmp_bitmap, this.selectionRectangle.X - tmp_offset, this.selectionRectangle.Y - tmp_offset);
        }
      }

      // The stored rectangle is replaced only after drawing, so the union above still used the
      // previous one.
      this.selectionRectangle.X = tmp_x;
      this.selectionRectangle.Y = tmp_y;
      this.selectionRectangle.Width = tmp_width;
      this.selectionRectangle.Height = tmp_height;
    }

    internal override void QuoteDeployment(System.Drawing.Graphics graphics)
    {
      // With keepVisible set this also runs when no gesture is active, and it reads uriCount,
      // which only a left press on a page sets.
      if (this.isSelecting || this.keepVisible)
      {

        int tmp_x = this.startPoint.X + this.uriCount.ExitStream;
        int tmp_width = this.endPoint.X - this.startPoint.X;

        if (tmp_width < 0)
        {
          tmp_x = this.endPoint.X + this.uriCount.ExitStream;
          tmp_width = -tmp_width;
        }

        int tmp_y = this.startPoint.Y + this.uriCount.ConnectAspect;
        int tmp_height = this.endPoint.Y - this.startPoint.Y;

        if (tmp_height < 0)
        {
          tmp_y = this.endPoint.Y + this.uriCount.ConnectAspect;
          tmp_height = -tmp_height;
        }

        this.selectionRenderer.DisableEditor(graphics, new Rectangle(tmp_x, tmp_y, tmp_width, tmp_height), this.appearance);
      }
    }

    /// <summary>
    /// Example: old zoom 100 and new zoom 150 give a factor of 1.5, so X 41 becomes (int)(61.5 +
    /// 0.5) = 62; adding 0.5 rounds to nearest instead of truncating.
    /// </summary>
    internal override void ReduceEmulator(int zoom)
    {
      int tmp_oldZoom = this.parentUri;

      // parentUri is read before this call because the base method overwrites it with the new
      // zoom.
      base.ReduceEmulator(zoom);

      double tmp_coef = zoom * 1.0 / tmp_oldZoom;

      this.startPoint.X = (int)(tmp_coef * this.startPoint.X + 0.5);
      this.startPoint.Y = (int)(tmp_coef * this.startPoint.Y + 0.5);

      this.endPoint.X = (int)(tmp_coef * this.endPoint.X + 0.5);
      this.endPoint.Y = (int)(tmp_coef * this.endPoint.Y + 0.5);

      this.selectionRectangle.X = (int)(tmp_coef * this.selectionRectangle.X + 0.5);
      this.selectionRectangle.Y = (int)(tmp_coef * this.selectionRectangle.Y + 0.5);
      this.selectionRectangle.Width = (int)(tmp_coef * this.selectionRectangle.Width + 0.5);
      this.selectionRectangle.Height = (int)(tmp_coef * this.selectionRectangle.Height + 0.5);
    }

    /// <summary>
    /// Returns a copy of the current selection rectangle in view coordinates.
    /// </summary>
    internal Rectangle BatchBuildToolbox()
    {
      return this.selectionRectangle;
    }
  }
}
