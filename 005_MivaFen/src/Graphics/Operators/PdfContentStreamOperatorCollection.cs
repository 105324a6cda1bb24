using MivaFen.Content;
using System.Collections.ObjectModel;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Provides the base class for a generic collection of content stream operators.
  /// </summary>
  public class PdfContentStreamOperatorCollection : Collection<PdfContentStreamOperator>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="PdfContentStreamOperatorCollection"/> class.
    /// </summary>
    public PdfContentStreamOperatorCollection() { }
  }
}
