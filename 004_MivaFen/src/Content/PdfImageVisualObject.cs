namespace MivaFen.Content
{
  /// <summary>
  /// Represents PDF image xobject that is displayed on page.
  /// </summary>
  public class PdfImageVisualObject : PdfVisualObject
  {
    private PdfVisualImage image;
    /// <summary>
    /// The image is set only here, because Image has no setter.
    /// </summary>
    internal PdfImageVisualObject(PdfVisualImage image, PdfContentStreamContainer parent)
      : base(parent)
    {
      this.image = image;
      this.type = PdfVisualObjectType.Image;
    }

    /// <summary>
    /// Gets the image that is displayed on page.
    /// </summary>
    public PdfVisualImage Image
    {
      get { return this.image; }
    }

    /// <summary>
    /// Gets the bounding rectangle of image.
    /// </summary>
    public override Graphics.PdfVisualRectangle VisualBounds
    {
      // Read from the image's corners on every access. A null image given to the constructor makes
      // this throw NullReferenceException.
      get { return PdfVisualObjectBase.CalculateVisualBounds(this.image.ImageCorners); }
    }
  }
}
