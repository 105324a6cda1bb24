using MivaFen.Graphics;


namespace MivaFen.Content
{
  /// <summary>
  /// Visual object of shading done by sh operator.
  /// </summary>
  public class PdfShadingVisualObject : PdfVisualObject
  {
    #region Fields

    private string m_shadingID;
    private PdfShading m_shading;

    #endregion


    /// <summary>
    /// Has no VisualBounds override, so bounds are the base class default empty rectangle.
    /// </summary>
    internal PdfShadingVisualObject(PdfContentStreamContainer owner)
      : base(owner)
    {
      type = PdfVisualObjectType.Shading;
    }

    /// <summary>
    /// Gets the shading ID.
    /// </summary>
    public string ShadingID
    {
      get
      {
        return m_shadingID;
      }
      internal set
      {
        m_shadingID = value;
      }
    }

    /// <summary>
    /// Gets the shading.
    /// </summary>
    public PdfShading Shading
    {
      get
      {
        return m_shading;
      }
      internal set
      {
        m_shading = value;
      }
    }
  }
}
