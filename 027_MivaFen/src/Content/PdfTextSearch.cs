using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents PdfTextExtractionContext.
	/// </summary>
	public class PdfTextExtractionContext
	{
		private PdfVisualRectangle visualExtractionBounds;
		private PdfStandardRectangle standardExtractionBounds;
		private bool includePartialMatches;
		private bool enableExtendedInformation;
		private bool useActualTextIfAvailable;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfTextExtractionContext"/> class.
		/// </summary>
		public PdfTextExtractionContext()
		{
			// Partial matches and extended information default to true; actual text defaults to
			// false.
			includePartialMatches = true;
			enableExtendedInformation = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfTextExtractionContext"/> class.
		/// </summary>
		public PdfTextExtractionContext(PdfVisualRectangle visualExtractionBounds)
			: this()
		{
			this.visualExtractionBounds = visualExtractionBounds;
		}

		/// <summary>
		/// Gets or sets the visual extraction bounds.
		/// </summary>
		/// <value>The visual extraction bounds.</value>
		public PdfVisualRectangle VisualExtractionBounds
		{
			get { return visualExtractionBounds; }
			set { visualExtractionBounds = value; }
		}

		internal PdfStandardRectangle ListPage
		{
			get { return standardExtractionBounds; }
			set { standardExtractionBounds = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to include text fragments which are partially inside the extraction bounds.
		/// </summary>
		/// <value><c>true</c> if include partial matches; otherwise, <c>false</c>.</value>
		public bool IncludePartialMatches
		{
			get { return includePartialMatches; }
			set { includePartialMatches = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to enable the PDF extended information including <see cref="PdfTextGlyph"/>, <see cref="PdfFontMetrics"/>, fill and stroke <see cref="PdfBrush"/>/<see cref="PdfPen"/> for <see cref="PdfTextFragment"/>, <see cref="PdfStructureElement"/> and <see cref="PdfMarkedContentElement"/>.
		/// </summary>
		/// <value><c>true</c> extended information enabled; otherwise, <c>false</c>.</value>
		public bool EnableExtendedInformation
		{
			get { return enableExtendedInformation; }
			set { enableExtendedInformation = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use actual text if available.
		/// </summary>
		/// <value><c>true</c> use actual text if available; otherwise, <c>false</c>.</value>
		public bool UseActualTextIfAvailable
		{
			get { return useActualTextIfAvailable; }
			set { useActualTextIfAvailable = value; }
		}
	}

	/// <summary>
	/// Represents PdfTextSearchContext.
	/// </summary>
	public class PdfTextSearchContext
	{
		private int textSearchResultPrefixLength;
		private int textSearchResultSuffixLength;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfTextSearchContext"/> class.
		/// </summary>
		public PdfTextSearchContext()
		{
		}

		/// <summary>
		/// Gets or sets how many characters to add to the prefix. Actual amount of characters can be smaller at the beginning of the document.
		/// </summary>
		/// <value>The text search result prefix length.</value>
		public int TextSearchResultPrefixLength
		{
			get { return textSearchResultPrefixLength; }
			set { textSearchResultPrefixLength = value; }
		}

		/// <summary>
		/// Gets or sets how many characters to add to the suffix. Actual amount of characters can be smaller at the end of the document.
		/// </summary>
		/// <value>The text search result suffixed length.</value>
		public int TextSearchResultSuffixLength
		{
			get { return textSearchResultSuffixLength; }
			set { textSearchResultSuffixLength = value; }
		}
	}
}
