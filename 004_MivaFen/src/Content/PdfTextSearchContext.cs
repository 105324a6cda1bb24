/*
 * Holds two lengths for search results, named as prefix and suffix sizes. Both start at zero, and
 * any int, even a negative one, is accepted as is.
 */
namespace MivaFen.Content
{
    public class PdfTextSearchContext
    {
        private int prefixLength;

        private int suffixLength;

        public PdfTextSearchContext()
        {
        }

        public int TextSearchResultPrefixLength
        {
            get
            {
                return this.prefixLength;
            }
            set
            {
                this.prefixLength = value;
            }
        }

        public int TextSearchResultSuffixLength
        {
            get
            {
                return this.suffixLength;
            }
            set
            {
                this.suffixLength = value;
            }
        }
    }
}
