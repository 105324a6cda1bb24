using System.ComponentModel;
using MivaFen.Core;
namespace MivaFen.Graphics;
/// <summary>
/// Represents PDF DeviceRGB (RGB device-dependent) color space.
/// </summary>
public class PdfRgbColorSpace : PdfColorSpace
{
    /// <summary>
    /// Initializes a new instance of PdfRgbColorSpace class.
    /// </summary>
    public PdfRgbColorSpace() :
        base(PdfNames.DeviceRGB)
    {
        // The type is set here as well as being reported by TypeCore, so the base class sees Rgb
        // from construction on.
        type = PdfColorSpaceType.Rgb;
        return;
    }
    /// <summary>
    /// A single shared instance. Every PdfRgbColor refers to it through Instance.
    /// </summary>
    private static PdfRgbColorSpace instance = new PdfRgbColorSpace();
    /// <summary>
    /// Checks whether this instance equal to the specified color space.
    /// </summary>
    public override bool Equals(object obj) => (obj is PdfRgbColorSpace);
    /// <summary>
    /// Singleton instance of DeviceRGB color space.
    /// </summary>
    public static PdfRgbColorSpace Instance => instance;
    /// <summary>
    /// Equals treats all PdfRgbColorSpace objects as equal. Code that relies on hashing them
    /// together depends on the base hash code.
    /// </summary>
    public override int GetHashCode() => base.GetHashCode();
    internal override string ValueString => "/DeviceRGB";
    /// <summary>
    /// Gets count of components color of the color space.
    /// </summary>
    public override int ColorComponentCount => 3;
    internal override PdfColorSpaceType TypeCore => PdfColorSpaceType.Rgb;
    /// <summary>
    /// Converts color to RGB.
    /// </summary>
    /// <param name="color">An array of the color components representing color value.</param>
    /// <param name="colorOffset">Offset from the start of the color components array.</param>
    /// <param name="rgb">An array of the RGB components.</param>
    /// <param name="rgbOffset">Offset from the start of the RGB components array.</param>
    /// <param name="threadID">A zero-based index of the color conversion thread from 0 to 3.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
    {
        // Values above 1 are capped, and the capped value is written back into the caller's color
        // array.
        if (color[colorOffset] > 1.0)
            color[colorOffset] = 1.0;
        if (color[colorOffset + 1] > 1.0)
            color[colorOffset + 1] = 1.0;
        if (color[colorOffset + 2] > 1.0)
            color[colorOffset + 2] = 1.0;
        // Scales to 0..255 and rounds to nearest. For example, 0.5 * 255 + 0.5 = 128.0 gives 128.
        rgb[rgbOffset] = (byte)(color[colorOffset] * 255.0 + 0.5);
        rgb[rgbOffset + 1] = (byte)(color[colorOffset + 1] * 255.0 + 0.5);
        rgb[rgbOffset + 2] = (byte)(color[colorOffset + 2] * 255.0 + 0.5);
    }
    /// <summary>
    /// DeviceRGB has no parent conversion, so the three components are copied unchanged.
    /// </summary>
    internal override void FillValueArray(double[] values, int valuesOffset, double[] parentValues, int parentValuesOffset)
    {
        parentValues[parentValuesOffset] = values[valuesOffset];
        parentValues[parentValuesOffset + 1] = values[valuesOffset + 1];
        parentValues[parentValuesOffset + 2] = values[valuesOffset + 2];
    }
    internal override PdfColor ToPdfColor(double[] values)
    {
        // A null array, or one without exactly three components, gives black instead of an
        // exception.
        if ((values is null) || (values.Length != 3))
            return new PdfRgbColor();
        // Same rounding as ConvertToRgb. For example, (1.0, 0.5, 0) gives (255, 128, 0).
        return new PdfRgbColor((byte)(255.0 * values[0] + 0.5), (byte)(255.0 * values[1] + 0.5), (byte)(255.0 * values[2] + 0.5));
    }
}
