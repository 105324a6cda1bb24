using System.IO;

using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Specifies move test position and set leading operator (TD).
  /// </summary>
  public class PdfMoveTextPositionSetLeadingOperator : PdfContentStreamOperator
  {
    /// <summary>
    /// TD behaves like Td and also sets the leading. In PDF semantics the leading becomes -ty, so
    /// the sign of ty matters.
    /// </summary>
    private double tx;
    private double ty;

    /// <summary>
    /// Initializes a new instance of the PdfMoveTextPositionSetLeadingOperator class.
    /// </summary>
    public PdfMoveTextPositionSetLeadingOperator()
      : base(PdfContentStreamOperatorType.MoveTextPositionSetLeading)
    {
    }

    /// <summary>
    /// Initializes a new instance of the PdfMoveTextPositionSetLeadingOperator class.
    /// </summary>
    /// <param name="tx">Horizontal position offset in unscaled text space units.</param>
    /// <param name="ty">Vertical position offset in unscaled text space units.</param>
    public PdfMoveTextPositionSetLeadingOperator(double tx, double ty)
      : base(PdfContentStreamOperatorType.MoveTextPositionSetLeading)
    {
      this.tx = tx;
      this.ty = ty;
    }

    /// <summary>
    /// Gets or sets horizontal position offset in unscaled text space units.
    /// </summary>
    public double TX
    {
      get
      {
        return this.tx;
      }
      set
      {
        this.tx = value;
      }
    }

    /// <summary>
    /// Gets or sets vertical position offset in unscaled text space units.
    /// </summary>
    public double TY
    {
      get
      {
        return this.ty;
      }
      set
      {
        this.ty = value;
      }
    }

    /// <summary>
    /// Serializes operator into stream.
    /// </summary>
    /// <param name="stream">Stream.</param>
    internal override void Serialize(Stream stream)
    {
      // tx is written before ty. For example (0, -14) moves down one line and sets the leading to
      // 14.
      PackageInvoker.GenerateIcon(stream, new double[] { this.tx, this.ty });
      base.Serialize(stream);
    }
  }
}
