using System;
using MivaFen.Core;
using System.ComponentModel;

namespace MivaFen.Graphics
{
  /// <summary>
  /// Represents a PDF grayscale color space.
  /// </summary>
  public class PdfGrayColorSpace : PdfColorSpace
  {
    /// <summary>
    /// Initializes a new instance of the PdfGrayColorSpace class.
    /// </summary>
    public PdfGrayColorSpace()
      : base(PdfNames.DeviceGray)
    {
      type = PdfColorSpaceType.Gray;
    }

    /// <summary>
    /// A shared instance, returned by the color space parser.
    /// </summary>
    private static PdfGrayColorSpace instance = new PdfGrayColorSpace();

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="obj">Object to compare with current PdfColorSpace object.</param>
    /// <returns>
    /// true if the specified object is equal to the current object; othrewise, false.
    /// </returns>
    public override bool Equals(object obj)
    {
      // Every gray space is equal to every other, whatever its name.
      return obj is PdfGrayColorSpace;
    }

    /// <summary>
    /// Gets singleton instance of PdfGrayColorSpace.
    /// </summary>
    public static PdfGrayColorSpace Instance
    {
      get
      {
        return instance;
      }
    }

    /// <summary>
    /// Gets the HashCode value of the color space.
    /// </summary>
    /// <returns>The hash value generated for the color space.</returns>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal override string Name
    {
      get
      {
        // A fixed name. A value set through the base setter is never returned.
        return "/DeviceGray";
      }
    }

    /// <summary>
    /// Gets number of color components of the colors belonging to the color space.
    /// </summary>
    public override int ColorComponentCount
    {
      get
      {
        return 1;
      }
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal override PdfColorSpaceType BasicColorSpaceType
    {
      get
      {
        return PdfColorSpaceType.Gray;
      }
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
    {
      // Clamps in place, which changes the caller's array.
      if (color[colorOffset] < 0)
      {
        color[colorOffset] = 0;
      }

      if (color[colorOffset] > 1)
      {
        color[colorOffset] = 1;
      }

      // Adds 0.5 to round, so 0.5 becomes 128.
      rgb[rgbOffset] = rgb[rgbOffset + 1] = rgb[rgbOffset + 2] = (byte)(255 * color[colorOffset] + 0.5);
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal override void ConvertToBasicColor(double[] color, int colorOffset, double[] output, int outputOffset)
    {
      output[outputOffset] = color[colorOffset];
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal override PdfColor CreateColor(double[] components)
    {
      // Null or empty components give black (0).
      if (components == null || components.Length == 0)
      {
        components = new double[]{0};
      }

      return new PdfGrayColor(components[0]);
    }
  }
}
