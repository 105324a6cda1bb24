using System.Collections.ObjectModel;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents collection of content stream operators.
    /// </summary>
    public class PdfContentStreamOperatorCollection : Collection<PdfContentStreamOperator>
    {
    }
}
