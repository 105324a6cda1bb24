namespace MivaFen.Graphics.Operators;

using System.Collections.ObjectModel;

/// <summary>
/// Represents a collection of content stream operators.
/// </summary>
public class PdfContentStreamOperatorCollection : Collection<PdfContentStreamOperator>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PdfContentStreamOperatorCollection"/> class.
    /// </summary>
    public PdfContentStreamOperatorCollection()
        : base()
    {
    }
}
