using System.IO;

using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Specifiec move to (m) operator.
  /// </summary>
  public class PdfMoveToOperator : PdfContentStreamOperator
  {
    /// <summary>
    /// Both coordinates default to 0 when built with the parameterless constructor. That gives "0 0
    /// m", which starts a new subpath at the origin.
    /// </summary>
    private double x;
    private double y;

    /// <summary>
    /// Initializes a new instance of the PdfMoveToOperator class.
    /// </summary>
    public PdfMoveToOperator()
      : base(PdfContentStreamOperatorType.MoveTo)
    {
    }

    /// <summary>
    /// Initializes a new instance of the PdfMoveToOperator class.
    /// </summary>
    /// <param name="x">X coordinate.</param>
    /// <param name="y">Y coordinate.</param>
    public PdfMoveToOperator(double x, double y)
      : base(PdfContentStreamOperatorType.MoveTo)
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
      // The x and y operands are written before the m code.
      PackageInvoker.GenerateIcon(stream, new double[] { this.x, this.y });
      base.Serialize(stream);
    }
  }
}
