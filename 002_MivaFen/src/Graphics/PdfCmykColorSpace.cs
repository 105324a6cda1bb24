using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
  /// <summary>
  /// Represents DeviceCMYK color space.
  /// </summary>
  public class PdfCmykColorSpace : PdfColorSpace
  {
    /// <summary>
    /// Initializes a new instance of the PdfCmykColorSpace class.
    /// </summary>
    private static PdfCmykColorSpace instance = new PdfCmykColorSpace();

    public PdfCmykColorSpace() : base(PdfNames.DeviceCMYK)
    {
      type = PdfColorSpaceType.Cmyk;
    }

    /// <summary>
    /// A shared DeviceCMYK color space.
    /// </summary>
    public static PdfCmykColorSpace Instance
    {
      get { return instance; }
    }

    /// <summary>
    /// Determines whether the specified Object is equal to the current PdfCmykColorSpace.
    /// </summary>
    /// <param name="obj">The Object to compare with the current PdfCmykColorSpace.</param>
    public override bool Equals(object obj)
    {
      // Every DeviceCMYK space is equal to every other, so a hash code that depends on the
      // instance can differ for spaces that compare equal.
      return obj is PdfCmykColorSpace;
    }

    internal override string Name
    {
      get
      {
        // This is the fixed resource name, replacing the generated /CS_ name from the base class.
        return "/DeviceCMYK";
      }
    }

    /// <summary>
    /// Returns the hash code for the current PdfCmykColorSpace.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    /// <summary>
    /// Gets the count of color components.
    /// </summary>
    public override int ColorComponentCount
    {
      get
      {
        return 4;
      }
    }

    internal override PdfColorSpaceType InternalType
    {
      get
      {
        return PdfColorSpaceType.Cmyk;
      }
    }

    /// <summary>
    /// Convert to RGB.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
    {
      double r = 0.0;
      double g = 0.0;
      double b = 0.0;
      // Uses the double overload, which returns components roughly in 0..1 with no clamping. The
      // byte cast assumes the result stays inside 0..1.
      PdfColorUtility.ConvertCmykToRgb(color, colorOffset, ref r, ref g, ref b);
      rgb[rgbOffset] = (byte)(r * 255.0 + 0.5);
      rgb[rgbOffset + 1] = (byte)(g * 255.0 + 0.5);
      rgb[rgbOffset + 2] = (byte)(b * 255.0 + 0.5);
    }

    internal override void ConvertComponents(double[] source, int sourceOffset, double[] destination, int destinationOffset)
    {
      // Copies four components unchanged, because CMYK is its own target space.
      destination[destinationOffset] = source[sourceOffset];
      destination[destinationOffset + 1] = source[sourceOffset + 1];
      destination[destinationOffset + 2] = source[sourceOffset + 2];
      destination[destinationOffset + 3] = source[sourceOffset + 3];
    }

    internal override PdfColor CreateColor(double[] values)
    {
      return new PdfCmykColor(values[0], values[1], values[2], values[3]);
    }
  }
}
