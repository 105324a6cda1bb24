/*
 * Page content built from a COS content dictionary, adding nothing to PdfPageContent.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Content
{
    public class PdfPageOptionalContent : PdfPageContent
    {
        internal PdfPageOptionalContent(PdfCosDictionary contentDictionary) : base(contentDictionary)
        {

        }
    }
}
