using System.IO;

using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Specifies rectangle path appending (re) operator.
  /// </summary>
  public class PdfRectangleOperator : PdfContentStreamOperator
  {
    /// <summary>
    /// Values are not validated. A negative width or height is passed through as given, and in PDF
    /// such a rectangle extends the other way from (x, y).
    /// </summary>
    private double x;
    private double y;
    private double width;
    private double height;

    /// <summary>
    /// Initializes a new instance of the PdfRectangleOperator class.
    /// </summary>
    public PdfRectangleOperator()
      : base(PdfContentStreamOperatorType.Rectangle)
    {
    }

    /// <summary>
    /// Initializes a new instance of the PdfRectangleOperator class.
    /// </summary>
    /// <param name="x">X coordinate.</param>
    /// <param name="y">Y coordinate.</param>
    /// <param name="width">Width.</param>
    /// <param name="height">Height.</param>
    public PdfRectangleOperator(double x, double y, double width, double height)
      : base(PdfContentStreamOperatorType.Rectangle)
    {
      this.x = x;
      this.y = y;
      this.width = width;
      this.height = height;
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
    /// Gets or sets width.
    /// </summary>
    public double Width
    {
      get
      {
        return this.width;
      }
      set
      {
        this.width = value;
      }
    }

    /// <summary>
    /// Gets or sets height.
    /// </summary>
    public double Height
    {
      get
      {
        return this.height;
      }
      set
      {
        this.height = value;
      }
    }

    /// <summary>
    /// Serializes operator into stream.
    /// </summary>
    /// <param name="stream">Stream.</param>
    internal override void Serialize(Stream stream)
    {
      // The operand order x, y, width, height must match the re operator. For example (0, 0, 100,
      // 50) writes "0 0 100 50 re".
      PackageInvoker.GenerateIcon(stream, new double[] { this.x, this.y, this.width, this.height });
      base.Serialize(stream);
    }
  }
}
