using System.Collections.ObjectModel;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents collection of PDF content stream operators.
    /// </summary>
    public class PdfContentStreamOperatorCollection : Collection<PdfContentStreamOperator>
    {
        /// <summary>
        /// An empty collection; operators are added through the inherited Collection members, which
        /// keep insertion order.
        /// </summary>
        public PdfContentStreamOperatorCollection() : base()
        { }
    }
}
