/*
 * An ordered list of formatted blocks built on Collection; only this assembly can construct one.
 */
namespace MivaFen.Graphics.FormattedContent
{
    using System.Collections.ObjectModel;

    public class PdfFormattedBlockCollection
        : Collection<PdfFormattedBlock>
    {
        #region Internal Constructors

        internal PdfFormattedBlockCollection()
        {
        }

        #endregion
    }
}
