/*
 * Holds a single tint for a separation color space, clamped to the 0 to 1 range and starting at 1.
 * Equality needs the same color space object and an equal tint, and GetComponents passes the tint
 * on as one component.
 */
namespace MivaFen.Graphics
{
  public class PdfSeparationColor
      : PdfColor
  {
    public PdfSeparationColor(PdfSeparationColorSpace colorSpace)
      : base(colorSpace)
    {
    }

    /// <summary>
    /// Out-of-range values are clamped rather than rejected; for example, 1.5 is stored as 1 and
    /// -0.2 as 0.
    /// </summary>
    public double Tint
    {
      get { return tint; }

      set
      {
        tint = value;

        if (tint < 0)
        {
          tint = 0;
        }

        if (tint > 1)
        {
          tint = 1;
        }
      }
    }

    public override bool Equals(object obj)
    {
      PdfSeparationColor separationColor = obj as PdfSeparationColor;

      if (separationColor == null)
      {
        return false;
      }

      // Compares references, not Equals, so colors from two separately built separation spaces are
      // unequal even with the same tint.
      if ((object)ColorSpace != (object)separationColor.ColorSpace)
      {
        return false;
      }

      return separationColor.Tint == Tint;
    }

    /// <summary>
    /// The hash uses only the tint, so Equal colors, which always share a tint, hash the same.
    /// </summary>
    public override int GetHashCode()
    {
      return tint.GetHashCode();
    }

    /// <summary>
    /// The copy shares the same color space object, which keeps it Equal to the original.
    /// </summary>
    public override PdfColor Copy()
    {
      return new PdfSeparationColor(ColorSpace as PdfSeparationColorSpace)
      {
        Tint = Tint
      };
    }

    /// <summary>
    /// Writes one slot at offset and returns 1, the number of components written.
    /// </summary>
    internal override int GetComponents(double[] components, int offset)
    {
      components[offset] = tint;
      return 1;
    }

    double tint = 1;
  }
}
