using System.IO;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Represents curve to operator - c operator
  /// </summary>
  public class PdfCCurveToOperator : PdfContentStreamOperator
  {
    private double x1;
    private double y1;
    private double x2;
    private double y2;
    private double x3;
    private double y3;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfCCurveToOperator"/> class.
    /// </summary>
    public PdfCCurveToOperator() 
      :base(PdfContentStreamOperatorType.CCurveTo)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfCCurveToOperator"/> class.
    /// </summary>
    /// <param name="x1">The first control point X coordinate.</param>
    /// <param name="y1">The first control point Y coordinate.</param>
    /// <param name="x2">The second control point X coordinate.</param>
    /// <param name="y2">The second control point Y coordinate.</param>
    /// <param name="x3">The end point X coordinate.</param>
    /// <param name="y3">The end point Y coordinate.</param>
    /// <remarks>
    /// Operator will create curve from the current point to specified end point. Initial and end points are also control points for the curve.
    /// </remarks>
    public PdfCCurveToOperator(double x1, double y1, double x2, double y2, double x3, double y3) 
      :base(PdfContentStreamOperatorType.CCurveTo)
    {
      this.x1 = x1;
      this.y1 = y1;
      this.x2 = x2;
      this.y2 = y2;
      this.x3 = x3;
      this.y3 = y3;
    }

    /// <summary>
    /// Gets or sets the first control point X coordinate.
    /// </summary>
    /// <value>
    /// The first control point X coordinate.
    /// </value>
    public double X1
    {
      get
      {
        return x1;
      }
      set
      {
        x1 = value;
      }
    }

    /// <summary>
    /// Gets or sets the first control point Y coordinate.
    /// </summary>
    /// <value>
    /// The first control point Y coordinate.
    /// </value>
    public double Y1
    {
      get
      {
        return y1;
      }
      set
      {
        y1 = value;
      }
    }

    /// <summary>
    /// Gets or sets the second control point X coordinate.
    /// </summary>
    /// <value>
    /// The second control point X coordinate.
    /// </value>
    public double X2
    {
      get
      {
        return x2;
      }
      set
      {
        x2 = value;
      }
    }

    /// <summary>
    /// Gets or sets the second control point Y coordinate.
    /// </summary>
    /// <value>
    /// The second control point Y coordinate.
    /// </value>
    public double Y2
    {
      get
      {
        return y2;
      }
      set
      {
        y2 = value;
      }
    }

    /// <summary>
    /// Gets or sets the curve end point X coordinate (also second control point X coordinate).
    /// </summary>
    /// <value>
    /// The curve end point X coordinate.
    /// </value>
    public double X3
    {
      get
      {
        return x3;
      }
      set
      {
        x3 = value;
      }
    }

    /// <summary>
    /// Gets or sets the curve end point Y coordinate (also second control point Y coordinate).
    /// </summary>
    /// <value>
    /// The curve end point Y coordinate.
    /// </value>
    public double Y3
    {
      get
      {
        return y3;
      }
      set
      {
        y3 = value;
      }
    }

    /// <summary>
    /// Operands are written in the order x1 y1 x2 y2 x3 y3 and then the "c" op-code, matching the
    /// constructor's parameter order. Swapping these changes the curve.
    /// </summary>
    internal override void DisableConfig(Stream stream)
    {
      // A curve that has never been given values writes six zero operands, because the fields
      // default to 0.
      NodeEditor.DisconnectForm(stream, x1, y1, x2, y2, x3, y3);

      base.DisableConfig(stream);
    }
  }
}
