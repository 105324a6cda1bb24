#nullable disable
namespace MivaFen.View.Win
{
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.Windows.Forms;
  using MivaFen.Annotations;

  /// <summary>
  /// Rubber stamp annotation creator class.
  /// </summary>
  internal class OutlineStream : ImageSettings
  {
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
    /// Initializes instance of <see cref="OutlineStream"/> class.
    /// </summary>
    /// <param name="documentView"><see cref="PdfDocumentView"/> control instance that hosts this creator instance.</param>
    internal OutlineStream(PdfDocumentView documentView)
      : base(documentView)
    {
      this.boundingRectangle = Rectangle.Empty;

      this.appearance = documentView.DefaultRubberStampAnnotationAppearance;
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
        // A press without movement leaves start equal to current, which ends the session with no
        // stamp.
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
          // isCreating gates both move handling and RemoveNetwork, so no preview is drawn before
          // the press.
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

      // Cleared before the final update so RemoveNetwork draws nothing and the repaint erases the
      // preview.
      this.isCreating = false;

      if (this.messageSet.RestrictAnnotationsToVisiblePageArea == true)
      {
        location = this.SortStream(location);
      }

      this.UpdateRubberband(this.versionHandle, location, false);

      // annot
      PdfRubberStampAnnotation annotation = new PdfRubberStampAnnotation();

      // visible rect
      annotation.VisualRectangle = this.versionHandle.IncreaseCommand(this.boundingRectangle);

      // name
      annotation.StampName = annotation.StampName;

      SolidBrush fill = this.appearance.Fill;

      if (fill != null)
      {
        // opacity
        ((PdfMarkupAnnotation)annotation).Opacity = fill.Color.A / 255.0;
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
      // The rectangle is normalised so width and height are never negative, whichever way the user
      // drags.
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

      // The old rectangle is merged with the new one so a shrinking drag also repaints the area it
      // left.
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

      // The bitmap covers the union plus the margin on every side; a zero-size first rectangle
      // with no outline is given at least one pixel of width and height.
      using (Bitmap bitmap = new Bitmap(System.Math.Max(1, this.boundingRectangle.Width + (2 * margin)), System.Math.Max(1, this.boundingRectangle.Height + (2 * margin)), PixelFormat.Format32bppArgb))
      {
        using (System.Drawing.Graphics bitmapGraphics = System.Drawing.Graphics.FromImage(bitmap))
        {
          // The translation makes control coordinates land inside the bitmap, so page content and
          // adorner draw at their real positions.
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

      // Only the current rectangle is kept for the next erase, not the union.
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

        // The preview is drawn by resize adorner 0 using this creator's appearance.
        this.messageSet.GetAnnotationResizeAdorner(0).IncreaseSelection(graphics, new Rectangle(x, y, width, height), this.appearance);
      }
    }
  }
}
