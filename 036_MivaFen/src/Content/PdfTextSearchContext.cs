namespace MivaFen.Content
{
	/// <summary>
	/// Only holds the lengths of the context to show on each side of a result; no value is checked,
	/// so negative numbers are stored as given.
	/// </summary>
	public class PdfTextSearchContext
	{
		/// <summary>
		/// Defaults to 0, so no context is shown until a length is set.
		/// </summary>
		private int prefixLength;

		private int suffixLength;

		/// <summary>
		/// Initializes a new instance of <see cref="PdfTextSearchContext"/> class.
		/// </summary>
		public PdfTextSearchContext()
		{
		}

		/// <summary>
		/// Number of characters from the left side of the search result used for displaying detected text.
		/// </summary>
		public int TextSearchResultPrefixLength
		{
			get
			{
				return prefixLength;
			}
			set
			{
				prefixLength = value;
			}
		}

		/// <summary>
		/// Number of characters from the right side of the search result used for displaying detected text.
		/// </summary>
		public int TextSearchResultSuffixLength
		{
			get
			{
				return suffixLength;
			}
			set
			{
				suffixLength = value;
			}
		}
	}
}
