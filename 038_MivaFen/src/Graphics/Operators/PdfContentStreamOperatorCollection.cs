/*
 * Ordered list of operators, using Collection<T> behaviour unchanged.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Graphics.Operators
{
    public class PdfContentStreamOperatorCollection : Collection<PdfContentStreamOperator>
    {
    }
}
