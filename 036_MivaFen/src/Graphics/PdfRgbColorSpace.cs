/*
 * Describes the device RGB color space, which every PdfRgbColor uses through the static Instance.
 * ConvertToRgb and CreateColor turn component arrays in the 0 to 1 range into bytes with rounding.
 * GetRgbComponents passes the components through unchanged, because they are already RGB.
 */
using System.ComponentModel;

namespace MivaFen.Graphics
{
  public class PdfRgbColorSpace
      : PdfColorSpace
  {
    /// <summary>
    /// Passes the DeviceRGB name to the base and records the Rgb type.
    /// </summary>
    public PdfRgbColorSpace()
      : base(Core.PdfNames.DeviceRGB)
    {
      type = PdfColorSpaceType.Rgb;
    }

    /// <summary>
    /// Any two RGB color space objects are equal, since this space carries no parameters of its
    /// own.
    /// </summary>
    public override bool Equals(object obj)
    {
      return obj is PdfRgbColorSpace;
    }

    public static PdfRgbColorSpace Instance
    {
      get { return instance; }
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    internal override string ShortName
    {
      get { return "RGB"; }
    }

    public override int ColorComponentCount
    {
      get { return 3; }
    }

    internal override PdfColorSpaceType InternalType
    {
      get { return PdfColorSpaceType.Rgb; }
    }

    /// <summary>
    /// Clamps each component above 1 in the caller's own array, then scales it to a byte with
    /// rounding. For example, 0.5 gives 128, and 1.3 is first set to 1 and then gives 255.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
    {
      if (color[colorOffset] > 1)
      {
        color[colorOffset] = 1;
      }

      if (color[colorOffset + 1] > 1)
      {
        color[colorOffset + 1] = 1;
      }

      if (color[colorOffset + 2] > 1)
      {
        color[colorOffset + 2] = 1;
      }

      rgb[rgbOffset] = (byte)(color[colorOffset] * 255 + 0.5);
      rgb[rgbOffset + 1] = (byte)(color[colorOffset + 1] * 255 + 0.5);
      rgb[rgbOffset + 2] = (byte)(color[colorOffset + 2] * 255 + 0.5);
    }

    internal override void GetRgbComponents(double[] source, int sourceOffset, double[] destination, int destinationOffset)
    {
      destination[destinationOffset] = source[sourceOffset];
      destination[destinationOffset + 1] = source[sourceOffset + 1];
      destination[destinationOffset + 2] = source[sourceOffset + 2];
    }

    /// <summary>
    /// A null array, or one without exactly three entries, yields black. Otherwise, for example,
    /// {1, 0.5, 0} gives (255, 128, 0).
    /// </summary>
    internal override PdfColor CreateColor(double[] components)
    {
      if (components == null || components.Length != 3)
      {
        return new PdfRgbColor();
      }

      return new PdfRgbColor((byte)(255 * components[0] + 0.5), (byte)(255 * components[1] + 0.5), (byte)(255 * components[2] + 0.5));
    }

    /// <summary>
    /// Created once when the type is initialized and shared by every PdfRgbColor constructor.
    /// </summary>
    static PdfRgbColorSpace instance = new PdfRgbColorSpace();
  }
}
