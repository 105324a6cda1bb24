using System;

namespace MivaFen.Graphics
{
  /// <summary>
  /// Represents a DeviceN color in 1-8 color components.
  /// </summary>
  public class PdfDeviceNColor : PdfColor
  {
    private double[] colorComponents;

    /// <summary>
    /// Initializes a new instance of the PdfDeviceNColor class.
    /// </summary>
    /// <param name="colorSpace">An underlying color space of the color.</param>
    public PdfDeviceNColor(PdfDeviceNColorSpace colorSpace)
      : base(colorSpace)
    {
      if (colorSpace == null)
      {
        throw new ArgumentNullException("colorSpace", "Parameter can not be null.");
      }

      // One-component placeholder until ColorComponents is set. Its length is not checked against
      // the colorant count here.
      colorComponents = new double[1];
    }

    /// <summary>
    /// Gets or sets an array of color components that form a DeviceN color.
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
          throw new ArgumentNullException("value", "Parameter can not be null.");
        }

        PdfDeviceNColorSpace pdfDeviceNColorSpace = this.ColorSpace as PdfDeviceNColorSpace;

        // The length must match the colorant count at the moment of setting. Later changes to the
        // names are not checked again.
        if (value.Length != pdfDeviceNColorSpace.ColorantNames.Count)
        {
          throw new ArgumentOutOfRangeException("value", "The length of the array must equal the underlying color space color components count.");
        }

        // The array is kept by reference, so later changes by the caller change this color.
        colorComponents = value;
      }
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="obj">Object to compare with current PdfColor object.</param>
    /// <returns>
    /// true if the specified object is equal to the current object; othrewise, false.
    /// </returns>
    public override bool Equals(object obj)
    {
      PdfDeviceNColor color2 = obj as PdfDeviceNColor;

      if (color2 == null)
      {
        return false;
      }

      if (!this.ColorSpace.Equals(color2.ColorSpace))
      {
        return false;
      }

      // Colors with different component counts are never equal, even if the leading values match.
      if (this.ColorComponents.Length != color2.ColorComponents.Length)
      {
        return false;
      }

      bool componentsEquals = true;

      for (int i = 0; i < this.ColorComponents.Length; i++)
      {
        if (this.ColorComponents[i] != color2.ColorComponents[i])
        {
          componentsEquals = false;

          break;
        }
      }

      return componentsEquals;
    }

    /// <summary>
    /// Gets the HashCode value of the PdfColor object.
    /// </summary>
    /// <returns>The hash value generated for the PdfColor object.</returns>
    public override int GetHashCode()
    {
      // Weights successive components by powers of ten. For example, {0.5, 0.2} gives 0.5 + 2.0 =
      // 2.5. Equal components always give equal hashes.
      int k = 1;

      double hash = 0;

      for (int i = 0; i < colorComponents.Length; i++)
      {
        hash += colorComponents[i] * k;

        k *= 10;
      }

      return hash.GetHashCode();
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal override int ConnectMemory(double[] buffer, int offset)
    {
      // Returns the number of values written, so callers can advance their offset.
      int ccc = colorComponents.Length;

      Array.Copy(colorComponents, 0, buffer, offset, ccc);

      return ccc;
    }

    /// <summary>
    /// Creates a new PdfDeviceNColor object that is a copy of the current PdfDeviceNColor object.
    /// </summary>
    /// <returns>The new object that is a copy of the current PdfColor object .</returns>
    public override PdfColor Copy()
    {
      PdfDeviceNColor copy = new PdfDeviceNColor(this.ColorSpace as PdfDeviceNColorSpace);

      // The copy is assigned through the setter, so its length is checked against the same space.
      copy.ColorComponents = new double[colorComponents.Length];

      Array.Copy(colorComponents, copy.ColorComponents, colorComponents.Length);

      return copy;
    }
  }
}
