#nullable disable
namespace MivaFen.View.Win
{
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Drawing.Imaging;
  using System.Windows.Forms;
  using MivaFen.Annotations;
  using MivaFen.Graphics;

  /// <summary>
  /// Rectangle annotation creator class.
  /// </summary>
  internal class ComponentConverter : ImageSettings
  {
    /// <summary>
    /// Indicates whether a cloud rectangle annotation is created.
    /// </summary>
    private bool isCloud;

    /// <summary>
    /// Indicates whether annotation creation is in progress.
    /// </summary>
    private bool isCreating;

    /// <summary>
    /// Start location of the rectangle.
    /// </summary>
    private Point startLocation;

    /// <summary>
    /// Previously set mouse location.
    /// </summary>
    private Point currentLocation;

    /// <summary>
    /// Bounding rectangle.
    /// </summary>
    private Rectangle boundingRectangle;

    /// <summary>
    /// Used visual appearance.
    /// </summary>
    private PathVisualAppearance appearance;

    /// <summary>
    /// Initializes instance of <see cref="ComponentConverter"/> class.
    /// </summary>
    /// <param name="documentView"><see cref="PdfDocumentView"/> control instance that hosts this creator instance.</param>
    /// <param name="isCloud">Indicates whether a cloud rectangle annotation is created.</param>
    internal ComponentConverter(PdfDocumentView documentView, bool isCloud)
      : base(documentView)
    {
      this.boundingRectangle = Rectangle.Empty;

      // The cloud flag picks the appearance here and the annotation class when finishing; both
      // come from the same constructor argument.
      this.appearance = isCloud == false ? documentView.DefaultSquareAnnotationAppearance : documentView.DefaultCloudSquareAnnotationAppearance;

      this.isCloud = isCloud;
    }

    /// <summary>
    /// Returns <c>true</c> if action makes no sense to start, <c>false</c> otherwise.
    /// </summary>
    /// <param name="location">Current mouse location, relative to <see cref="DeviceDesigner"/> control instance.</param>
    /// <param name="buttons">A bitwise combination of the <see cref="MouseButtons"/> values.</param>
    /// <returns>If <c>true</c>, session will be ended.</returns>
    internal override bool ExtractCommand(Point location, MouseButtons buttons)
    {
      if (buttons == MouseButtons.Left)
      {
        // A zero-movement left click leaves start equal to current and ends the session without a
        // rectangle.
        return this.startLocation.X == this.currentLocation.X && this.startLocation.Y == this.currentLocation.Y;
      }

      return true;
    }

    /// <summary>
    /// Occurs when mouse is down. Sets start location of the rectangle.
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
          this.isCreating = true;

          this.startLocation = location;
          this.currentLocation = location;

          this.versionHandle = designer;
        }
      }
    }

    /// <summary>
    /// Occurs when mouse is moved. Updates rubber line and location of the rectangle.
    /// </summary>
    /// <param name="designer"><see cref="DeviceDesigner"/> control instance where mouse was moved.</param>
    /// <param name="location">Current mouse location, relative to <see cref="DeviceDesigner"/> control instance.</param>
    /// <param name="buttons">A bitwise combination of the <see cref="MouseButtons"/> values.</param>
    internal override void AllocateEmulator(DeviceDesigner designer, Point location, MouseButtons buttons)
    {
      if (this.isCreating == true)
      {
        if (this.messageSet.RestrictAnnotationsToVisiblePageArea == true)
        {
          location = this.SortStream(location);
        }

        this.UpdateRubberband(designer, location, true);
      }
    }

    /// <summary>
    /// Occurs when mouse was up. Method updates position of rectangle depending on mouse current position and whether or not this position is in bounds
    /// and the annotation is created.
    /// </summary>
    /// <param name="designer"><see cref="DeviceDesigner"/> control instance where mouse button was up.</param>
    /// <param name="location">Current mouse location, relative to <see cref="DeviceDesigner"/> control instance.</param>
    /// <param name="buttons">A bitwise combination of the <see cref="MouseButtons"/> values.</param>
    internal override void GenerateDialog(DeviceDesigner designer, Point location, MouseButtons buttons)
    {
      if (this.isCreating == false)
      {
        return;
      }

      // Cleared before the final update so the last repaint restores the page without the preview
      // rectangle.
      this.isCreating = false;

      if (this.messageSet.RestrictAnnotationsToVisiblePageArea == true)
      {
        location = this.SortStream(location);
      }

      this.UpdateRubberband(this.versionHandle, location, false);

      PdfSquareAnnotation annotation = this.isCloud ? new PdfCloudSquareAnnotation() : new PdfSquareAnnotation();

      // boundingRectangle holds only the final normalised drag rectangle at this point, in control
      // coordinates before conversion.
      annotation.VisualRectangle = this.versionHandle.IncreaseCommand(this.boundingRectangle);

      // fill
      SolidBrush fill = this.appearance.Fill;

      if (fill != null)
      {
        annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);

        // A fill alpha of 255 leaves opacity unset; an outline, if present, overwrites whatever
        // the fill set.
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

        // The dash pattern is copied for every outline; only the style depends on whether the dash
        // style is solid.
        annotation.Border.DashPattern = PathVisualAppearance.DisconnectMemory(outline);

        ((PdfMarkupAnnotation)annotation).Opacity = outline.Color.A / 255.0;
      }

      this.ExitOutline(annotation);
    }

    /// <summary>
    /// Invalidate <see cref="DeviceDesigner"/> control instance and update rubberband line and rectangle location and size.
    /// </summary>
    /// <param name="designer"><see cref="DeviceDesigner"/> control instance.</param>
    /// <param name="location">Current mouse location on <see cref="DeviceDesigner"/> control instance.</param>
    /// <param name="drawRubberband">Indicates whether area marked for update will be visible or transparent.</param>
    private void UpdateRubberband(DeviceDesigner designer, Point location, bool drawRubberband)
    {
      this.currentLocation = location;

      int x = this.startLocation.X;
      int width = this.currentLocation.X - this.startLocation.X;

      if (width < 0)
      {
        x = this.currentLocation.X;
        width = -width;
      }

      int y = this.startLocation.Y;
      int height = this.currentLocation.Y - this.startLocation.Y;

      if (height < 0)
      {
        y = this.currentLocation.Y;
        height = -height;
      }

      Rectangle rectangle = new Rectangle(x, y, width, height);

      // Uses the union with the previous rectangle so a shrinking drag erases the outline it left.
      if (!this.boundingRectangle.IsEmpty)
      {
        if (!this.boundingRectangle.Contains(rectangle))
        {
          this.boundingRectangle = Rectangle.Union(this.boundingRectangle, rectangle);
        }
      }
      else
      {
        this.boundingRectangle = rectangle;
      }

      int margin = 0;

      if (this.appearance.Outline != null)
      {
        margin = (int)(this.appearance.Outline.Width + 5.5);
      }

      // The size is the union plus the margin on each side, e.g. 100x50 with a 1-pixel pen (margin
      // 6) gives 112x62.
      using (Bitmap bitmap = new Bitmap(System.Math.Max(1, this.boundingRectangle.Width + (2 * margin)), System.Math.Max(1, this.boundingRectangle.Height + (2 * margin)), PixelFormat.Format32bppArgb))
      {
        using (System.Drawing.Graphics bitmapGraphics = System.Drawing.Graphics.FromImage(bitmap))
        {
          bitmapGraphics.TranslateTransform(-this.boundingRectangle.X + margin, -this.boundingRectangle.Y + margin);
          this.messageSet.SortTemplate(bitmapGraphics, new Rectangle(this.boundingRectangle.X - margin, this.boundingRectangle.Y - margin, this.boundingRectangle.Width + (2 * margin), this.boundingRectangle.Height + (2 * margin)), false, null);

          if (drawRubberband == true)
          {
            this.RemoveNetwork(bitmapGraphics);
          }
        }

        using (System.Drawing.Graphics controlGraphics = this.messageSet.CreateGraphics())
        {
          controlGraphics.DrawImageUnscaled(bitmap, this.boundingRectangle.X - margin, this.boundingRectangle.Y - margin);
        }
      }

      // Stores only the current rectangle as the next area to erase.
      this.boundingRectangle.X = x;
      this.boundingRectangle.Y = y;
      this.boundingRectangle.Width = width;
      this.boundingRectangle.Height = height;
    }

    internal override void RemoveNetwork(System.Drawing.Graphics graphics)
    {
      if (this.isCreating)
      {
        int x = this.startLocation.X;
        int width = this.currentLocation.X - this.startLocation.X;

        if (width < 0)
        {
          x = this.currentLocation.X;
          width = -width;
        }

        int y = this.startLocation.Y;
        int height = this.currentLocation.Y - this.startLocation.Y;

        if (height < 0)
        {
          y = this.currentLocation.Y;
          height = -height;
        }

        this.messageSet.GetAnnotationResizeAdorner(0).IncreaseSelection(graphics, new Rectangle(x, y, width, height), this.appearance);
      }
    }
  }
}
