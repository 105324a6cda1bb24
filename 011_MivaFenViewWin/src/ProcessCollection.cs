#nullable disable
namespace MivaFen.View.Win
{
  using System.Drawing;
  using System.Windows.Forms;
  using MivaFen.Annotations;
  using MivaFen.Graphics;

  /// <summary>
  /// Text annotation creator class.
  /// </summary>
  internal class ProcessCollection : ImageSettings
  {
    /// <summary>
    /// Used visual appearance.
    /// </summary>
    private PathVisualAppearance appearance;

    /// <summary>
    /// Initializes instance of <see cref="ProcessCollection"/> class.
    /// </summary>
    /// <param name="documentView"><see cref="PdfDocumentView"/> control instance that hosts this creator instance.</param>
    internal ProcessCollection(PdfDocumentView documentView)
      : base(documentView)
    {
      this.appearance = documentView.DefaultTextAnnotationAppearance;
    }

    /// <summary>
    /// Returns <c>true</c> if action makes no sense to start, <c>false</c> otherwise.
    /// </summary>
    /// <param name="location">Current mouse location, relative to <see cref="DeviceDesigner"/> control instance.</param>
    /// <param name="buttons">A bitwise combination of the <see cref="MouseButtons"/> values.</param>
    /// <returns><c>true</c> if action makes no sense to start, <c>false</c> otherwise.</returns>
    internal override bool ExtractCommand(Point location, MouseButtons buttons)
    {
      // Any press except a pure left button ends the session.
      return buttons != MouseButtons.Left;
    }

    /// <summary>
    /// Not used.
    /// </summary>
    internal override void UnregisterDomain(DeviceDesigner designer, Point location, MouseButtons buttons)
    {
    }

    /// <summary>
    /// Not used.
    /// </summary>
    internal override void AllocateEmulator(DeviceDesigner designer, Point location, MouseButtons buttons)
    {
    }

    /// <summary>
    /// Add a new text annotation in location where mouse button was released.
    /// </summary>
    /// <param name="designer"><see cref="DeviceDesigner"/> control instance where mouse button was up.</param>
    /// <param name="location">Location where new annotation will be added.</param>
    /// <param name="buttons">A bitwise combination of the <see cref="MouseButtons"/> values.</param>
    internal override void GenerateDialog(DeviceDesigner designer, Point location, MouseButtons buttons)
    {
      if (designer != null)
      {
        if (buttons == MouseButtons.Left)
        {
          // Set before ClonePackage so the conversion uses the designer where the button was
          // released.
          this.versionHandle = designer;

          // annot
          PdfTextAnnotation annotation = new PdfTextAnnotation();

          // location
          annotation.Location = this.versionHandle.ClonePackage(location.X, location.Y);

          // fill
          SolidBrush fill = this.appearance.Fill;

          if (fill != null)
          {
            annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);

            // Fill alpha sets opacity only when it is translucent; a non-null outline then
            // replaces that value with its own alpha.
            if (fill.Color.A < 255)
            {
              ((PdfMarkupAnnotation)annotation).Opacity = fill.Color.A / 255.0;
            }
          }

          // outline
          Pen outline = this.appearance.Outline;

          if (outline != null)
          {
            annotation.OutlineColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);

            // opacity
            ((PdfMarkupAnnotation)annotation).Opacity = outline.Color.A / 255.0;
          }

          this.ExitOutline(annotation);
        }
      }
    }
  }
}
