using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
  /// <summary>
  /// Represents a PDF grayscale color.
  /// </summary>
  public class PdfGrayColor : PdfColor
  {
    /// <summary>
    /// Defaults to 0.
    /// </summary>
    private double gray = 0;

    /// <summary>
    /// Initializes a new instance of the PdfGrayColor class.
    /// </summary>
    public PdfGrayColor()
      : base(PdfGrayColorSpace.Instance)
    {
    }

    /// <summary>
    /// Initializes a new instance of the PdfGrayColor class.
    /// </summary>
    /// <param name="g">Value of gray color in 0-1 range.</param>
    public PdfGrayColor(double g)
      : this()
    {
      // This constructor bypasses the range check in G, so values outside 0-1 can be stored.
      gray = g;
    }

    /// <summary>
    /// Gets or sets a value of gray color in 0-1 range.
    /// </summary>
    public double G
    {
      get
      {
        return gray;
      }
      set
      {
        if (value < 0 || value > 1)
        {
          throw new ArgumentOutOfRangeException("value", "Value shoud be from zero to one.");
        }

        gray = value;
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
      PdfGrayColor pdfGrayColor2 = obj as PdfGrayColor;

      if (pdfGrayColor2 == null)
      {
        return false;
      }

      // Exact double comparison, with no tolerance.
      return pdfGrayColor2.gray == gray;
    }

    /// <summary>
    /// Gets the HashCode value of the color object.
    /// </summary>
    /// <returns>
    ///     The hash value generated for the color object.
    /// </returns>
    public override int GetHashCode()
    {
      return gray.GetHashCode();
    }

    /// <summary>
    /// Creates a new PdfColor object that is a copy of the current PdfColor object.
    /// </summary>
    /// <returns>The new object that is a copy of the current PdfColor object .</returns>
    public override PdfColor Copy()
    {
      return new PdfGrayColor(gray);
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    internal override int ConnectMemory(double[] buffer, int offset)
    {
      // Writes one component and returns 1 so callers can advance their offset.
      buffer[offset] = gray;

      return 1;
    }
  }
}
