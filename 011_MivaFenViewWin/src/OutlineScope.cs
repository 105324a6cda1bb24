#nullable disable
namespace MivaFen.View.Win
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Windows.Forms;
  using MivaFen.Annotations;
  using MivaFen.Graphics;

  /// <summary>
  /// Polygon annotation creator class.
  /// </summary>
  internal class OutlineScope : ImageSettings
  {
    /// <summary>
    /// List of polygon points.
    /// </summary>
    private List<Point> points;

    /// <summary>
    /// Previously set mouse location.
    /// </summary>
    private Point lastLocation;

    /// <summary>
    /// Bounding rectangle.
    /// </summary>
    private RectangleF boundingRectangle;

    /// <summary>
    /// Used visual appearance.
    /// </summary>
    private PathVisualAppearance appearance;

    /// <summary>
    /// Represents type of annotation to create.
    /// </summary>
    private PdfAnnotationType annotationType;

    /// <summary>
    /// Initializes instance of <see cref="OutlineScope"/> class.
    /// </summary>
    /// <param name="documentView"><see cref="PdfDocumentView"/> control instance that hosts this creator instance.</param>
    /// <param name="annotationType">Type of annotation to create.</param>
    internal OutlineScope(PdfDocumentView documentView, PdfAnnotationType annotationType)
      : base(documentView)
    {
      this.boundingRectangle = RectangleF.Empty;

      this.appearance = documentView.DefaultPolylineAnnotationAppearance;

      this.points = new List<Point>();
      this.annotationType = annotationType;
    }

    /// <summary>
    /// Adds mouse location to list of points.
    /// </summary>
    /// <param name="location">Point to add.</param>
    private void AddPoint(Point location)
    {
      // Points are stored relative to the designer's offsets (PrintOptions, ShowActivity), which
      // are added back when drawing and when converting to PDF points; both sides must stay in
      // step.
      location.X -= this.versionHandle.PrintOptions;
      location.Y -= this.versionHandle.ShowActivity;

      this.points.Add(location);
    }

    /// <summary>
    /// Returns <c>true</c> if action makes no sense to start, <c>false</c> otherwise.
    /// </summary>
    /// <param name="location">Current mouse location, relative to <see cref="DeviceDesigner"/> control instance.</param>
    /// <param name="buttons">A bitwise combination of the <see cref="MouseButtons"/> values.</param>
    /// <returns><c>true</c> if action makes no sense to start, <c>false</c> otherwise.</returns>
    internal override bool ExtractCommand(Point location, MouseButtons buttons)
    {
      // Only a pure left button starts a polygon session; any other button or a combination ends
      // it.
      return buttons != MouseButtons.Left;
    }

    /// <summary>
    /// Occurs when mouse is down. Metod add first polygon point to list.
    /// </summary>
    /// <param name="designer"><see cref="DeviceDesigner"/> control instance where mouse button was down.</param>
    /// <param name="location">Current mouse location, relative to <see cref="DeviceDesigner"/> control instance.</param>
    /// <param name="buttons">A bitwise combination of the <see cref="MouseButtons"/> values.</param>
    internal override void UnregisterDomain(DeviceDesigner designer, Point location, MouseButtons buttons)
    {
      if (buttons == MouseButtons.Left)
      {
        if (designer != null)
        {
          // Only the first press starts the list; later points come from mouse-up in
          // GenerateDialog, so a second press does not add a duplicate vertex.
          if (this.points.Count == 0)
          {
            // The designer is captured once per polygon, so every later point uses the same
            // offsets even if the mouse moves over another designer.
            this.versionHandle = designer;

            this.AddPoint(location);
          }
        }
      }
    }

    /// <summary>
    /// Occurs when mouse is move. Method updates rubberband stroke to current mouse location, keeping it
    /// in bounds if annotations are restricted to visible page area.
    /// </summary>
    /// <param name="designer"><see cref="DeviceDesigner"/> control instance where mouse was moved.</param>
    /// <param name="location">Current mouse location, relative to <see cref="DeviceDesigner"/> control instance.</param>
    /// <param name="buttons">A bitwise combination of the <see cref="MouseButtons"/> values.</param>
    internal override void AllocateEmulator(DeviceDesigner designer, Point location, MouseButtons buttons)
    {
      // Moves before the first press are ignored, because UpdateRubberband reads the last point
      // and would fail on an empty list.
      if (this.points.Count > 0)
      {
        if (this.messageSet.RestrictAnnotationsToVisiblePageArea == true)
        {
          location = this.SortStream(location);
        }

        this.UpdateRubberband(designer, location, true);
      }
    }

    /// <summary>
    /// Occurs after mouse was up. Method adds current mouse location to list and removes it again
    /// if it is too close to the first point.
    /// </summary>
    /// <param name="designer"><see cref="DeviceDesigner"/> control instance where mouse button was up.</param>
    /// <param name="location">Current mouse location, relative to <see cref="DeviceDesigner"/> control instance.</param>
    /// <param name="buttons">A bitwise combination of the <see cref="MouseButtons"/> values.</param>
    internal override void GenerateDialog(DeviceDesigner designer, Point location, MouseButtons buttons)
    {
      if (this.points.Count == 0)
      {
        return;
      }

      if (this.messageSet.RestrictAnnotationsToVisiblePageArea == true)
      {
        location = this.SortStream(location);
      }

      // The rubberband update runs first so that lastLocation holds the Shift-snapped and clamped
      // position, which is then stored as the vertex.
      this.UpdateRubberband(designer, location, true);

      this.AddPoint(this.lastLocation);

      // A release that lands within the outline width of the first point is dropped, so clicking
      // the start vertex closes the shape without a near-duplicate vertex. With a single point,
      // start and end are the same point and it is removed too.
      if (this.AreEndpointsTooClose())
      {
        this.points.RemoveAt(this.points.Count - 1);
      }
    }

    /// <summary>
    /// Called when user finished new polygon annotation creation. Method creates polygon annotation and adds it to the page.
    /// </summary>
    /// <param name="designer"><see cref="DeviceDesigner"/> control instance.</param>
    /// <param name="location">Current mouse location, relative to <see cref="DeviceDesigner"/> control instance.</param>
    /// <param name="buttons">A bitwise combination of the <see cref="MouseButtons"/> values.</param>
    internal override void ExtractBookmark(DeviceDesigner designer, Point location, MouseButtons buttons)
    {
      if (this.points.Count > 0)
      {
        PdfPolylineAnnotation annotation = null;

        switch (this.annotationType)
        {
          case PdfAnnotationType.PolylineAnnotation:
            annotation = new PdfPolylineAnnotation();
            break;

          case PdfAnnotationType.PolygonAnnotation:
            annotation = new PdfPolygonAnnotation();
            break;

          case PdfAnnotationType.CloudPolygonAnnotation:
            annotation = new PdfCloudPolygonAnnotation();
            break;
        }

        // Only closed shapes drop an end point lying on the start; a polyline keeps both, since it
        // is never closed.
        if (this.annotationType != PdfAnnotationType.PolylineAnnotation)
        {
          if (this.AreEndpointsTooClose())
          {
            this.points.RemoveAt(this.points.Count - 1);
          }
        }

        // Runs after the near-duplicate removal so the winding test works on the final vertex
        // list.
        this.EnsurePointsOrder();

        // points
        PdfPoint[] pdfPoints = new PdfPoint[this.points.Count];

        for (int i = 0; i < this.points.Count; i++)
        {
          // Offsets removed in AddPoint are added back before conversion, so ClonePackage receives
          // designer-relative coordinates.
          pdfPoints[i] = this.versionHandle.ClonePackage(this.points[i].X + this.versionHandle.PrintOptions, this.points[i].Y + this.versionHandle.ShowActivity);
        }

        // If annotationType is none of the three handled cases, annotation stays null and this
        // line throws.
        annotation.Points = pdfPoints;

        // fill
        SolidBrush fill = this.appearance.Fill;

        if (fill != null)
        {
          annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);

          // Opacity comes from the fill alpha only when it is below 255; a set outline then
          // overwrites it.
          if (fill.Color.A < 255)
          {
            ((PdfMarkupAnnotation)annotation).Opacity = fill.Color.A / 255.0;
          }
        }

        // outline
        Pen outline = this.appearance.Outline;

        if (outline != null)
        {
          annotation.Border = new PdfAnnotationBorder();
          annotation.Border.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
          annotation.Border.Width = outline.Width;

          if (outline.DashStyle != DashStyle.Solid)
          {
            annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
          }

          // Set for solid pens as well; the style stays at its default unless the dash style is
          // not solid.
          annotation.Border.DashPattern = PathVisualAppearance.DisconnectMemory(outline);

          ((PdfMarkupAnnotation)annotation).Opacity = outline.Color.A / 255.0;
        }

        this.ExitOutline(annotation);
      }

      this.points.Clear();
    }

    /// <summary>
    /// Returns <c>true</c> if endpoints of polygon are too close to connect.
    /// </summary>
    /// <returns><c>true</c> if endpoints of polygon are too close to connect.</returns>
    private bool AreEndpointsTooClose()
    {
      Point screenPointStart = this.points[0];
      Point screenPointEnd = this.points[this.points.Count - 1];

      // Euclidean distance, e.g. start (10,10) and end (13,14) give 5.
      double distance = Math.Sqrt((screenPointEnd.X - (double)screenPointStart.X) * (screenPointEnd.X - screenPointStart.X) + (screenPointEnd.Y - screenPointStart.Y) * (screenPointEnd.Y - screenPointStart.Y));

      // The tolerance equals the outline width in pixels, or 2 when there is no outline, e.g. a
      // 3-pixel pen merges endpoints closer than 3.
      double tolerance = this.appearance.Outline != null ? this.appearance.Outline.Width : 2.0f;

      return distance < tolerance;
    }

    /// <summary>
    /// Since MivaFen require reverse points order for polygon, method reverse points if order is clockwise order.
    /// </summary>
    private void EnsurePointsOrder()
    {
      // Shoelace sum over the closed ring, with the last point wrapping to the first. Its sign
      // gives the winding direction.
      int area = 0;
      for (int i = 0; i < this.points.Count; i++)
      {
        Point previous = i == 0 ? this.points[this.points.Count - 1] : this.points[i - 1];

        // With Y pointing down, e.g. (0,0),(10,0),(10,10) gives -10*10 + 10*20 + 0 = 100
        // (positive), so those points are reversed.
        area += (this.points[i].X - previous.X) * (this.points[i].Y + previous.Y);
      }

      if (area > 0)
      {
        this.points.Reverse();
      }
    }

    /// <summary>
    /// Invalidate <see cref="DeviceDesigner"/> control instance and update rubberband polygon stroke.
    /// </summary>
    /// <param name="designer"><see cref="DeviceDesigner"/> control instance.</param>
    /// <param name="location">Current mouse location on <see cref="DeviceDesigner"/> control instance.</param>
    /// <param name="drawRubberband">Indicates whether area marked for update will be visible or transparent.</param>
    private void UpdateRubberband(DeviceDesigner designer, Point location, bool drawRubberband)
    {
      this.lastLocation = location;

      // The last stored point is in offset-relative coordinates; the offsets are added so it can
      // be compared with the raw mouse location.
      Point lastPoint = this.points[this.points.Count - 1];

      lastPoint.X += this.versionHandle.PrintOptions;
      lastPoint.Y += this.versionHandle.ShowActivity;

      if (Control.ModifierKeys.HasFlag(Keys.Shift))
      {
        int signX = Math.Sign(this.lastLocation.X - lastPoint.X);
        int signY = Math.Sign(this.lastLocation.Y - lastPoint.Y);

        int deltaX = Math.Abs(this.lastLocation.X - lastPoint.X);
        int deltaY = Math.Abs(this.lastLocation.Y - lastPoint.Y);

        if (deltaX != 0 && deltaY != 0)
        {
          // The angle is measured from the vertical: ratios below tan(22.5°) (about 0.414) snap to
          // vertical.
          if (deltaX / (double)deltaY < Math.Tan(Math.PI / 8))
          {
            this.lastLocation.X = lastPoint.X;
          }
          else if (deltaX / (double)deltaY > Math.Tan(1.5 * Math.PI / 4))
          {
            this.lastLocation.Y = lastPoint.Y;
          }
          else
          {
            int delta = Math.Max(deltaX, deltaY);

            this.lastLocation.X = lastPoint.X + (signX * delta);
            this.lastLocation.Y = lastPoint.Y + (signY * delta);
          }

          // Snapping can push the point outside the page, so it is clamped again when clamping is
          // on.
          if (this.messageSet.RestrictAnnotationsToVisiblePageArea == true)
          {
            this.lastLocation = this.SortStream(this.lastLocation);
          }
        }
      }

      // A temporary point is added so RemoveNetwork draws the segment to the cursor; it is removed
      // at the end of this method.
      this.AddPoint(this.lastLocation);

      float x = lastPoint.X;
      float width = this.lastLocation.X - lastPoint.X;

      if (width < 0)
      {
        x = this.lastLocation.X;
        width = -width;
      }

      float y = lastPoint.Y;
      float height = this.lastLocation.Y - lastPoint.Y;

      if (height < 0)
      {
        y = this.lastLocation.Y;
        height = -height;
      }

      RectangleF rectangle = new RectangleF(x, y, width, height);

      // The previous segment's rectangle is merged in so one repaint erases the old rubberband and
      // draws the new one. On the first call there is no previous segment, so only this segment's
      // rectangle is used.
      if (this.boundingRectangle == RectangleF.Empty)
      {
        this.boundingRectangle = rectangle;
      }
      else
      {
        if (!this.boundingRectangle.Contains(rectangle))
        {
          this.boundingRectangle = RectangleF.Union(this.boundingRectangle, rectangle);
        }
      }

      int margin = 0;

      if (this.appearance.Outline != null)
      {
        // The margin covers the pen width plus antialiasing, e.g. a 2-pixel pen gives (int)7.5 = 7
        // pixels on each side.
        margin = (int)(this.appearance.Outline.Width + 5.5);
      }

      int bitmapWidth = Math.Max(1, (int)(this.boundingRectangle.Width + (2 * margin) + 0.5));
      int bitmapHeight = Math.Max(1, (int)(this.boundingRectangle.Height + (2 * margin) + 0.5));

      using (Bitmap bitmap = new Bitmap(bitmapWidth, bitmapHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
      {
        using (System.Drawing.Graphics bitmapGraphics = System.Drawing.Graphics.FromImage(bitmap))
        {
          bitmapGraphics.SmoothingMode = SmoothingMode.AntiAlias;
          // The bitmap origin is moved to the top-left of the padded area, so page content and
          // path are drawn in control coordinates.
          bitmapGraphics.TranslateTransform(-(int)(this.boundingRectangle.X - margin + 0.5), -(int)(this.boundingRectangle.Y - margin + 0.5));
          // Page content is rendered into the bitmap first, so drawing the bitmap erases the old
          // rubberband before the new one goes on top.
          this.messageSet.SortTemplate(bitmapGraphics, new Rectangle((int)(this.boundingRectangle.X - margin + 0.5), (int)(this.boundingRectangle.Y - margin + 0.5), bitmapWidth, bitmapHeight), false, null);

          if (drawRubberband == true)
          {
            this.RemoveNetwork(bitmapGraphics);
          }
        }

        using (System.Drawing.Graphics controlGraphics = this.messageSet.CreateGraphics())
        {
          controlGraphics.DrawImageUnscaled(bitmap, (int)(this.boundingRectangle.X - margin + 0.5), (int)(this.boundingRectangle.Y - margin + 0.5));
        }
      }

      // This segment's rectangle is stored as the area to erase on the next update.
      this.boundingRectangle.X = x;
      this.boundingRectangle.Y = y;
      this.boundingRectangle.Width = width;
      this.boundingRectangle.Height = height;

      // Removes the temporary cursor point added above; mouse-up adds it again for good.
      this.points.RemoveAt(this.points.Count - 1);
    }

    internal override void RemoveNetwork(System.Drawing.Graphics graphics)
    {
      using (GraphicsPath path = new GraphicsPath())
      {
        // Draws only the segments between consecutive points; the closing edge back to the start
        // is never drawn in the preview.
        for (int i = 0; i < this.points.Count - 1; i++)
        {
          path.AddLine(this.versionHandle.PrintOptions + this.points[i].X, this.versionHandle.ShowActivity + this.points[i].Y, this.versionHandle.PrintOptions + this.points[i + 1].X, this.versionHandle.ShowActivity + this.points[i + 1].Y);
        }

        if (this.appearance.Outline != null)
        {
          graphics.DrawPath(this.appearance.Outline, path);
        }
      }
    }
  }
}
