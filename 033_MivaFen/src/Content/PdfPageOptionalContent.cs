/*
 * Declares a page content type built from a COS dictionary; it adds nothing to its base.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents page content.
    /// </summary>
    public class PdfPageOptionalContent : PdfPageContent
    {
        internal PdfPageOptionalContent(PdfCosDictionary versionID) : base(versionID)
        {
        }
    }
}
