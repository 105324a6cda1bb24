using MivaFen.Graphics;
using MivaFen.Wpf;


namespace MivaFen.Content
{
  /// <summary>
  /// Visual object of an image.
  /// </summary>
  public class PdfImageVisualObject : PdfVisualObject
  {
    #region Fields

    private PdfVisualImage m_image;

    #endregion


    /// <summary>
    /// The image is fixed at construction and has no setter, so bounds always follow its
    /// ImageCorners.
    /// </summary>
    internal PdfImageVisualObject(PdfVisualImage image, PdfContentStreamContainer owner)
      : base(owner)
    {
      m_image = image;
      type = PdfVisualObjectType.Image;
    }

    /// <summary>
    /// Gets the image.
    /// </summary>
    public PdfVisualImage Image
    {
      get
      {
        return m_image;
      }
    }

    /// <summary>
    /// Gets visual bounds.
    /// </summary>
    public override PdfVisualRectangle VisualBounds
    {
      get
      {
        // Bounds derive from the image corners, not from the CTM held in the base class.
        return SelectionList.GenerateIcon(m_image.ImageCorners);
      }
    }
  }
}
