using SPContentStreamOperatorCollection = System.Collections.ObjectModel.Collection<MivaFen.Graphics.Operators.PdfContentStreamOperator>;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Defines an ordered collection of <see cref="PdfContentStreamOperator"/> objects.
  /// </summary>
  public class PdfContentStreamOperatorCollection : SPContentStreamOperatorCollection
  {
    /// <summary>
    /// Initializes a new instance of the PdfContentStreamOperatorCollection class that is empty and has the default initial capacity.
    /// </summary>
    public PdfContentStreamOperatorCollection()
    {
    }
  }
}
