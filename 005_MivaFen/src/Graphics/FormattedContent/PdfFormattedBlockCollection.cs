using System.Collections.ObjectModel;

namespace MivaFen.Graphics.FormattedContent
{
    /// <summary>
    /// Collection of formatted blocks.
    /// </summary>
    public class PdfFormattedBlockCollection : Collection<PdfFormattedBlock>
    {
        /// <summary>
        /// Internal constructor, so only the library creates block collections.
        /// </summary>
        internal PdfFormattedBlockCollection()
        {
        }
    }
}
