/*
 * Holds two integer settings named for the prefix and suffix lengths of text search results.
 * Neither value is checked, so both start at zero and accept any integer.
 */
namespace MivaFen.Content
{
	public class PdfTextSearchContext
	{
        private int fTextSearchResultPrefixLength;
        private int fTextSearchResultSuffixLength;

		public PdfTextSearchContext()
		{
		}

		public int TextSearchResultPrefixLength
		{
            get { return this.fTextSearchResultPrefixLength; }
            set { this.fTextSearchResultPrefixLength = value; }
		}

		public int TextSearchResultSuffixLength
		{
            get { return this.fTextSearchResultSuffixLength; }
            set { this.fTextSearchResultSuffixLength = value; }
		}
	}
}
