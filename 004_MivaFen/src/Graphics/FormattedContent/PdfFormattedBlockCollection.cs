using System.Collections.ObjectModel;

namespace MivaFen.Graphics.FormattedContent
{
    /// <summary>
    /// Represents the collection of formatted blocks.
    /// </summary>
    public class PdfFormattedBlockCollection : Collection<PdfFormattedBlock>
    {
        /// <summary>
        /// The constructor is internal, so only code in this assembly can create these collections.
        /// </summary>
        internal PdfFormattedBlockCollection()
        {
        }
    }
}
