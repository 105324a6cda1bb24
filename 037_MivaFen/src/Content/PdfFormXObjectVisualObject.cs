using MivaFen.Graphics;
using MivaFen.Wpf;


namespace MivaFen.Content
{
  /// <summary>
  /// Visual object of form XObject.
  /// </summary>
  public class PdfFormXObjectVisualObject : PdfVisualObject
  {
    #region Fields

    /// <summary>
    /// Set only by internal code; null until the builder assigns it, as are the other fields here.
    /// </summary>
    private string m_formXObjectID;
    private double m_width;
    private double m_height;
    private PdfVisualObjectCollection m_visualObjects;
    /// <summary>
    /// Corners in PDF user space, passed as given to SelectionList.GenerateIcon to produce the
    /// on-page bounds.
    /// </summary>
    private PdfPoint[] m_cornerPoints;
    private PdfGroupXObject m_transparencyGroup;

    #endregion


    /// <summary>
    /// The type tag is fixed here; the other properties are filled in after construction through
    /// their internal setters.
    /// </summary>
    internal PdfFormXObjectVisualObject(PdfContentStreamContainer owner)
      : base(owner)
    {
      type = PdfVisualObjectType.FormXObject;
    }

    /// <summary>
    /// Gets the form XObject ID.
    /// </summary>
    public string FormXObjectID
    {
      get
      {
        return m_formXObjectID;
      }
      internal set
      {
        m_formXObjectID = value;
      }
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    public double Width
    {
      get
      {
        return m_width;
      }
      internal set
      {
        m_width = value;
      }
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    public double Height
    {
      get
      {
        return m_height;
      }
      internal set
      {
        m_height = value;
      }
    }

    /// <summary>
    /// Gets contained visual objects.
    /// </summary>
    public PdfVisualObjectCollection VisualObjects
    {
      get
      {
        return m_visualObjects;
      }
      internal set
      {
        m_visualObjects = value;
      }
    }

    /// <summary>
    /// Gets the XObject corner points (PDF coordinate system).
    /// </summary>
    public PdfPoint[] FormXObjectCorners
    {
      get
      {
        return m_cornerPoints;
      }
      internal set
      {
        m_cornerPoints = value;
      }
    }

    /// <summary>
    /// Gets the form XObject transparency group.
    /// </summary>
    public PdfGroupXObject TransparencyGroup
    {
      get
      {
        return m_transparencyGroup;
      }
      internal set
      {
        m_transparencyGroup = value;
      }
    }

    /// <summary>
    /// Gets visual bounds.
    /// </summary>
    public override PdfVisualRectangle VisualBounds
    {
      get
      {
        // Bounds come only from the corner points, not from Width and Height, so the corners must
        // be set before this is read.
        return SelectionList.GenerateIcon(m_cornerPoints);
      }
    }
      
  }
}
