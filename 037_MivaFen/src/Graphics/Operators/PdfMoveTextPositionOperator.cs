using System.IO;

using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Specifies move text position operator (Td).
  /// </summary>
  public class PdfMoveTextPositionOperator : PdfContentStreamOperator
  {
    /// <summary>
    /// These are offsets from the start of the current text line, not absolute positions. Both
    /// default to 0.
    /// </summary>
    private double tx;
    private double ty;

    /// <summary>
    /// Initializes a new instance of the PdfMoveTextPositionOperator class.
    /// </summary>
    public PdfMoveTextPositionOperator()
      : base(PdfContentStreamOperatorType.MoveTextPosition)
    {
    }

    /// <summary>
    /// Initializes a new instance of the PdfMoveTextPositionOperator class.
    /// </summary>
    /// <param name="tx">Horizontal position offset in unscaled text space units.</param>
    /// <param name="ty">Vertical position offset in unscaled text space units.</param>
    public PdfMoveTextPositionOperator(double tx, double ty)
      : base(PdfContentStreamOperatorType.MoveTextPosition)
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
      // tx is written before ty, which is the operand order Td expects.
      PackageInvoker.GenerateIcon(stream, new double[] { this.tx, this.ty });
      base.Serialize(stream);
    }
  }
}
