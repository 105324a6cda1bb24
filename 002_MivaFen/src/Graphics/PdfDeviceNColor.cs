using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
  /// <summary>
  /// Represents DeviceN color.
  /// </summary>
  public class PdfDeviceNColor : PdfColor
  {
    private double[] colorComponents;

    /// <summary>
    /// Initializes a new instance of the PdfDeviceNColor class.
    /// </summary>
    /// <param name="colorSpace">The DeviceN color space to use.</param>
    public PdfDeviceNColor(PdfDeviceNColorSpace colorSpace) : base(colorSpace)
    {
      // Never reached, because the base constructor already throws on null.
      if (colorSpace == null)
      {
        throw new ArgumentNullException("colorSpace", "colorSpace cannot be null");
      }
      // Starts with one component per colorant name.
      colorComponents = new double[colorSpace.ColorantNames.Count];
    }

    /// <summary>
    /// Gets or sets color components.
    /// </summary>
    public double[] ColorComponents
    {
      get
      {
        return colorComponents;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("ColorComponents", "ColorComponents cannot be null.");
        }
        PdfDeviceNColorSpace pdfDeviceNColorSpace = (PdfDeviceNColorSpace)ColorSpace;
        // The length must match the colorant names. The array is stored by reference, so later
        // changes by the caller affect this color.
        if (value.Length != pdfDeviceNColorSpace.ColorantNames.Count)
        {
          throw new ArgumentOutOfRangeException("ColorComponents", "ColorComponents length must be equal to the number of DeviceN colorant names.");
        }
        colorComponents = value;
      }
    }

    /// <summary>
    /// Determines whether two PdfDeviceNColor instances are equal.
    /// </summary>
    public override bool Equals(object obj)
    {
      PdfDeviceNColor pdfDeviceNColor = obj as PdfDeviceNColor;
      if (pdfDeviceNColor == null)
      {
        return false;
      }
      if (!ColorSpace.Equals(pdfDeviceNColor.ColorSpace))
      {
        return false;
      }
      if (ColorComponents.Length != pdfDeviceNColor.ColorComponents.Length)
      {
        return false;
      }
      bool result = true;
      for (int i = 0; i < ColorComponents.Length; i++)
      {
        if (ColorComponents[i] != pdfDeviceNColor.ColorComponents[i])
        {
          result = false;
          break;
        }
      }
      return result;
    }

    /// <summary>
    /// Returns the hash code for PdfDeviceNColor.
    /// </summary>
    public override int GetHashCode()
    {
      int weight = 1;
      double sum = 0.0;
      for (int i = 0; i < colorComponents.Length; i++)
      {
        // The weights grow by a factor of 10 for each component, so long arrays can overflow to
        // infinity and give the same hash.
        sum += colorComponents[i] * weight;
        weight *= 10;
      }
      return sum.GetHashCode();
    }

    internal override int GetComponents(double[] values, int offset)
    {
      int count = colorComponents.Length;
      Array.Copy(colorComponents, 0, values, offset, count);
      return count;
    }

    /// <summary>
    /// Returns copy of color
    /// </summary>
    public override PdfColor Copy()
    {
      PdfDeviceNColor pdfDeviceNColor = new PdfDeviceNColor((PdfDeviceNColorSpace)ColorSpace);
      // Assigning through the property checks the length again against the colorant names, so a
      // color whose length no longer matches them cannot be copied.
      pdfDeviceNColor.ColorComponents = new double[colorComponents.Length];
      Array.Copy(colorComponents, pdfDeviceNColor.ColorComponents, colorComponents.Length);
      return pdfDeviceNColor;
    }
  }
}
