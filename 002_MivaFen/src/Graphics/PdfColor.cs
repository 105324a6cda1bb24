using System;

namespace MivaFen.Graphics
{
  /// <summary>
  /// The base class for PDF color.
  /// </summary>
  public abstract class PdfColor
  {
    // color space
    private PdfColorSpace colorSpace;

    /// <summary>
    /// Initializes a new instance of the PdfColor class.
    /// </summary>
    /// <param name="colorSpace">Color space to be used by the PdfColor.</param>
    public PdfColor(PdfColorSpace colorSpace)
    {
      if (colorSpace == null)
      {
        throw new ArgumentNullException("colorSpace", "colorSpace cannot be null.");
      }
      this.colorSpace = colorSpace;
    }

    /// <summary>
    /// Gets the color space of the PdfColor.
    /// </summary>
    public PdfColorSpace ColorSpace
    {
      get
      {
        return colorSpace;
      }
    }

    internal double[] Components
    {
      get
      {
        // The array is sized by the space's component count, so GetComponents must not write
        // more values than that.
        double[] array = new double[colorSpace.ColorComponentCount];
        GetComponents(array, 0);
        return array;
      }
    }

    /// <summary>
    /// Returns the hash code for the current PdfColor.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    internal abstract int GetComponents(double[] values, int offset);

    internal bool CompareComponents(double[] values)
    {
      return false;
    }

    /// <summary>
    /// Convert to RGB.
    /// </summary>
    public virtual PdfRgbColor ToRgbColor()
    {
      // Routes through the color space's shared workBuffer, so results come from one buffer reused
      // across calls.
      return colorSpace.ConvertToRgbColor(Components);
    }
    /// <summary>
    /// Creates a copy of PdfColor.
    /// </summary>
    public abstract PdfColor Copy();
  }
}
