using System.IO;

using MivaFen.Content;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Specifies path painting operators.
  /// </summary>
  public class PdfPathPaintingOperator : PdfContentStreamOperator
  {
    /// <summary>
    /// This class relies on the base Serialize and writes only the paint code, such as S, f or B.
    /// The path is kept for reference only and is not written.
    /// </summary>
    private PdfPathVisualObject path;

    /// <summary>
    /// Initializes a new instance of the PdfPathPaintingOperator class.
    /// </summary>
    /// <param name="operatorType">Path painting operator type.</param>
    public PdfPathPaintingOperator(PdfContentStreamOperatorType operatorType)
      : this(operatorType, null)
    {
    }

    /// <summary>
    /// The caller chooses the type. Nothing checks that it is actually a painting operator.
    /// </summary>
    internal PdfPathPaintingOperator(PdfContentStreamOperatorType operatorType, PdfPathVisualObject path)
      : base(operatorType)
    {
      this.path = path;
    }

    /// <summary>
    /// Gets path visual object associated with operator.
    /// </summary>
    public PdfPathVisualObject PathVisualObject
    {
      get
      {
        return this.path;
      }
    }
  }
}
