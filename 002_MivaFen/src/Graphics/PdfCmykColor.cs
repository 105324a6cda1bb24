using System;

namespace MivaFen.Graphics
{
  /// <summary>
  /// Represents CMYK color.
  /// </summary>
  public class PdfCmykColor : PdfColor
  {
    private double cyan;
    private double magenta;
    private double yellow;
    private double black;

    /// <summary>
    /// Initializes a new instance of the PdfCmykColor class.
    /// </summary>
    public PdfCmykColor() : base(new PdfCmykColorSpace())
    {
      // A default color is solid black: C, M and Y are 0 and K is 1.
      black = 1.0;
    }

    /// <summary>
    /// Initializes a new instance of the PdfCmykColor class with specified C, M, Y, K values.
    /// </summary>
    public PdfCmykColor(double c, double m, double y, double k) : this()
    {
      // The fields are assigned directly here, bypassing the 0..1 checks in the property setters,
      // so out-of-range values can be stored.
      this.cyan = c;
      this.magenta = m;
      this.yellow = y;
      this.black = k;
    }

    /// <summary>
    /// Gets or sets the cyan color component.
    /// </summary>
    public double C
    {
      get
      {
        return cyan;
      }
      set
      {
        if (value < 0.0 || value > 1.0)
        {
          throw new ArgumentOutOfRangeException("C", "Value must be between 0 and 1");
        }
        this.cyan = value;
      }
    }

    /// <summary>
    /// Gets or sets the magenta color component.
    /// </summary>
    public double M
    {
      get
      {
        return magenta;
      }
      set
      {
        if (value < 0.0 || value > 1.0)
        {
          throw new ArgumentOutOfRangeException("M", "Value must be between 0 and 1");
        }
        this.magenta = value;
      }
    }

    /// <summary>
    /// Gets or sets the yellow color component.
    /// </summary>
    public double Y
    {
      get
      {
        return yellow;
      }
      set
      {
        if (value < 0.0 || value > 1.0)
        {
          throw new ArgumentOutOfRangeException("Y", "Value must be between 0 and 1");
        }
        this.yellow = value;
      }
    }

    /// <summary>
    /// Gets or sets the black (key) color component.
    /// </summary>
    public double K
    {
      get
      {
        return black;
      }
      set
      {
        if (value < 0.0 || value > 1.0)
        {
          throw new ArgumentOutOfRangeException("K", "Value must be between 0 and 1");
        }
        this.black = value;
      }
    }

    /// <summary>
    /// Determines whether the specified Object object is equal to the current PdfCmykColor object.
    /// </summary>
    public override bool Equals(object obj)
    {
      PdfCmykColor pdfCmykColor = obj as PdfCmykColor;
      // Exact double comparison: values that differ only by rounding are treated as different
      // colors.
      return pdfCmykColor != null && pdfCmykColor.C == cyan && pdfCmykColor.M == magenta && pdfCmykColor.Y == yellow && pdfCmykColor.K == black;
    }

    /// <summary>
    /// Returns the hash code for the current PdfCmykColor object.
    /// </summary>
    public override int GetHashCode()
    {
      // This combines the weighted components into one double. Different colors may collide, for
      // example C=0.1,K=0 and C=0,M=1, but equal colors always give equal hashes.
      return (cyan * 1000.0 + magenta * 100.0 + yellow * 10.0 + black).GetHashCode();
    }

    /// <summary>
    /// Creates a copy of PdfCmykColor.
    /// </summary>
    public override PdfColor Copy()
    {
      return new PdfCmykColor(cyan, magenta, yellow, black);
    }

    /// <summary>
    /// Writes four values at offset and returns how many were written.
    /// </summary>
    internal override int GetComponents(double[] values, int offset)
    {
      values[offset] = cyan;
      values[offset + 1] = magenta;
      values[offset + 2] = yellow;
      values[offset + 3] = black;
      return 4;
    }
  }
}
