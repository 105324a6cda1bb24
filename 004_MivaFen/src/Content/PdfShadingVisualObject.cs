using MivaFen.Graphics;

namespace MivaFen.Content
{
  /// <summary>
  /// Represents PDF shading fills an area of page with graphical effects.
  /// </summary>
  public class PdfShadingVisualObject : PdfVisualObject
  {
    /// <summary>
    /// This class does not override VisualBounds, unlike the form and image classes, so shading
    /// bounds come from the base PdfVisualObject.
    /// </summary>
    internal PdfShadingVisualObject(PdfContentStreamContainer parent)
      : base(parent)
    {
      this.type = PdfVisualObjectType.Shading;
    }

    private string shadingID;
    /// <summary>
    /// Gets object unique identifier.
    /// </summary>
    public string ShadingID
    {
      get { return this.shadingID; }
      internal set { this.shadingID = value; }
    }

    private PdfShading shading;
    /// <summary>
    /// Gets the shading object.
    /// </summary>
    public PdfShading Shading
    {
      get { return this.shading; }
      internal set { this.shading = value; }
    }
  }
}
