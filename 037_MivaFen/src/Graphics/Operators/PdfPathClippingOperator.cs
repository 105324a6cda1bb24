using System.IO;

using MivaFen.Content;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Specifies path clipping operators.
  /// </summary>
  public class PdfPathClippingOperator : PdfContentStreamOperator
  {
    /// <summary>
    /// This class relies on the base Serialize and writes only the operator code, such as W or W*.
    /// The path is kept for reference only and is not written.
    /// </summary>
    private PdfPathVisualObject path;

    /// <summary>
    /// Initializes a new instance of the PdfPathClippingOperator class.
    /// </summary>
    /// <param name="operatorType">Path clipping operator type.</param>
    public PdfPathClippingOperator(PdfContentStreamOperatorType operatorType)
      : this(operatorType, null)
    {
    }

    /// <summary>
    /// The caller chooses the type. Nothing checks that it is actually a clipping operator.
    /// </summary>
    internal PdfPathClippingOperator(PdfContentStreamOperatorType operatorType, PdfPathVisualObject path)
      : base(operatorType)
    {
      this.path = path;
    }

    /// <summary>
    /// Gets path visual object associated with operator.
    /// </summary>
    public PdfPathVisualObject Path
    {
      get
      {
        return this.path;
      }
    }
  }
}
