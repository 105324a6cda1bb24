using System.IO;

using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Specifies straight line (l) operator.
  /// </summary>
  public class PdfLineToOperator : PdfContentStreamOperator
  {
    /// <summary>
    /// Both coordinates default to 0 when built with the parameterless constructor. That gives "0 0
    /// l".
    /// </summary>
    private double x;
    private double y;

    /// <summary>
    /// Initializes a new instance of the PdfLineToOperator class.
    /// </summary>
    public PdfLineToOperator()
      : base(PdfContentStreamOperatorType.LineTo)
    {
    }

    /// <summary>
    /// Initializes a new instance of the PdfLineToOperator class.
    /// </summary>
    /// <param name="x">X coordinate.</param>
    /// <param name="y">Y coordinate.</param>
    public PdfLineToOperator(double x, double y)
      : base(PdfContentStreamOperatorType.LineTo)
    {
      this.x = x;
      this.y = y;
    }

    /// <summary>
    /// Gets or sets X coordinate.
    /// </summary>
    public double X
    {
      get
      {
        return this.x;
      }
      set
      {
        this.x = value;
      }
    }

    /// <summary>
    /// Gets or sets Y coordinate.
    /// </summary>
    public double Y
    {
      get
      {
        return this.y;
      }
      set
      {
        this.y = value;
      }
    }

    /// <summary>
    /// Serializes operator into stream.
    /// </summary>
    /// <param name="stream">Stream.</param>
    internal override void Serialize(Stream stream)
    {
      // Writes the coordinates as operands before the l code. For example (10, 20) produces
      // operands 10 and 20 followed by l.
      PackageInvoker.GenerateIcon(stream, new double[] { this.x, this.y });
      base.Serialize(stream);
    }
  }
}
