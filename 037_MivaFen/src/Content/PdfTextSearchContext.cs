namespace MivaFen.Content
{
    /// <summary>
    /// Representation of an optional PDF text search context.
    /// </summary>
    public class PdfTextSearchContext
    {
        /// <summary>
        /// Creates new instance of an optional PDF text search context.
        /// </summary>
        public PdfTextSearchContext()
        {
        }

        /// <summary>
        /// Gets or sets the length of the prefix text.
        /// The default value is 0 that means the PrefixText property of a PdfTextSearchResult object will be null.
        /// </summary>
        public int TextSearchResultPrefixLength
        {
            get
            {
                return m_prefixLength;
            }
            set
            {
                m_prefixLength = value;
            }
        }

        /// <summary>
        /// Gets or sets the length of the suffix text.
        /// The default value is 0 that means the SuffixText property of a PdfTextSearchResult object will be null.
        /// </summary>
        public int TextSearchResultSuffixLength
        {
            get
            {
                return m_suffixLength;
            }
            set
            {
                m_suffixLength = value;
            }
        }

        private int m_prefixLength;
        private int m_suffixLength;
    }
}
