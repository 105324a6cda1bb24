using MivaFen.Graphics;

namespace MivaFen.Content
{
  /// <summary>
  /// Represents PDF Form XObject displayed on page.
  /// </summary>
  public class PdfFormXObjectVisualObject : PdfVisualObject
  {
    /// <summary>
    /// Internal, so code outside this assembly cannot create these objects. The type tag is set
    /// here, so callers can branch on it without casting.
    /// </summary>
    internal PdfFormXObjectVisualObject(PdfContentStreamContainer parent)
      : base(parent)
    {
      this.type = PdfVisualObjectType.FormXObject;
    }

    private string formXObjectID;
    /// <summary>
    /// Gets object unique identifier.
    /// </summary>
    public string FormXObjectID
    {
      get { return this.formXObjectID; }
      internal set { this.formXObjectID = value; }
    }

    private double width;
    /// <summary>
    /// Gets form xobject display width.
    /// </summary>
    public double Width
    {
      get { return this.width; }
      internal set { this.width = value; }
    }

    private double height;
    /// <summary>
    /// Gets form xobject display height.
    /// </summary>
    public double Height
    {
      get { return this.height; }
      internal set { this.height = value; }
    }

    private PdfVisualObjectCollection visualObjects;
    /// <summary>
    /// Gets the visual objects on displayed form xobject according to the display properties of xobject.
    /// </summary>
    public PdfVisualObjectCollection VisualObjects
    {
      get { return this.visualObjects; }
      internal set { this.visualObjects = value; }
    }

    private PdfPoint[] formXObjectCorners;
    /// <summary>
    /// Gets form xobject's rectangle corners points.
    /// </summary>
    public PdfPoint[] FormXObjectCorners
    {
      // Returns the stored array itself, not a copy, so changing its elements also changes
      // VisualBounds.
      get { return this.formXObjectCorners; }
      internal set { this.formXObjectCorners = value; }
    }

    private PdfGroupXObject transparencyGroup;
    /// <summary>
    /// Gets the group xobject that represents transparency group created by object or null.
    /// </summary>
    public PdfGroupXObject TransparencyGroup
    {
      get { return this.transparencyGroup; }
      internal set { this.transparencyGroup = value; }
    }

    /// <summary>
    /// Gets the bounding rectangle of form xobject.
    /// </summary>
    public override PdfVisualRectangle VisualBounds
    {
      // Computed from the corners on every read rather than cached, so it always follows the
      // current corner array.
      get { return PdfVisualObjectBase.CalculateVisualBounds(this.formXObjectCorners); }
    }
  }
}
