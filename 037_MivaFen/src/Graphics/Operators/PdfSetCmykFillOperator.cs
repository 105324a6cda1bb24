using System.IO;

using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Specifies set CMYK fill color (k) operator.
  /// </summary>
  public class PdfSetCmykFillOperator : PdfContentStreamOperator
  {
    private double c;
    private double m;
    private double y;
    private double k;

    /// <summary>
    /// Initializes a new instance of the PdfSetCmykFillOperator class.
    /// </summary>
    public PdfSetCmykFillOperator()
      : base(PdfContentStreamOperatorType.SetCmykFill)
    {
    }

    /// <summary>
    /// Initializes a new instance of the PdfSetCmykFillOperator class.
    /// </summary>
    /// <param name="c">Cyan value from 0 to 1.</param>
    /// <param name="m">Magenta value from 0 to 1.</param>
    /// <param name="y">Yellow value from 0 to 1.</param>
    /// <param name="k">Black value from 0 to 1.</param>
    public PdfSetCmykFillOperator(double c, double m, double y, double k)
      : base(PdfContentStreamOperatorType.SetCmykFill)
    {
      // The constructor assigns through the properties, so its arguments are clamped the same way
      // as later sets.
      this.C = c;
      this.M = m;
      this.Y = y;
      this.K = k;
    }

    /// <summary>
    /// Gets or sets cyan value from 0 to 1.
    /// </summary>
    public double C
    {
      get
      {
        return this.c;
      }
      set
      {
        // Out-of-range values are clamped rather than rejected. For example -0.2 becomes 0 and 1.5
        // becomes 1. NaN fails both comparisons and is stored unchanged.
        if (value < 0)
        {
          value = 0;
        }
        
        if (value > 1)
        {
          value = 1;
        }

        this.c = value;
      }
    }

    /// <summary>
    /// Gets or sets magenta value from 0 to 1.
    /// </summary>
    public double M
    {
      get
      {
        return this.m;
      }
      set
      {
        // This uses the same clamping to 0 to 1 as C, including letting NaN through.
        this.m = value < 0 ? 0 : value > 1 ? 1 : value;
      }
    }

    /// <summary>
    /// Gets or sets yellow value from 0 to 1.
    /// </summary>
    public double Y
    {
      get
      {
        return this.y;
      }
      set
      {
        if (value < 0)
        {
          value = 0;
        }
        else if (value > 1)
        {
          value = 1;
        }

        this.y = value;
      }
    }

    /// <summary>
    /// Gets or sets black value from 0 to 1.
    /// </summary>
    public double K
    {
      get
      {
        return this.k;
      }
      set
      {
        if (value < 0)
        {
          value = 0;
        }
        else if (value > 1)
        {
          value = 1;
        }

        this.k = value;
      }
    }

    /// <summary>
    /// Serializes operator into stream.
    /// </summary>
    /// <param name="stream">Stream.</param>
    internal override void Serialize(Stream stream)
    {
      // The components are written in the order c, m, y, k before the k operator. For example (0,
      // 1, 1, 0) writes "0 1 1 0 k".
      PackageInvoker.GenerateIcon(stream, new double[] { this.c, this.m, this.y, this.k });
      base.Serialize(stream);
    }
  }
}
