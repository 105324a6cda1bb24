/*
 * A page content object built from a COS dictionary, using only the PdfPageContent behaviour it
 * inherits.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Content
{
    public class PdfPageOptionalContent : PdfPageContent
    {
        internal PdfPageOptionalContent(PdfCosDictionary dictionary)
            : base(dictionary)
        {
        }
    }
}
