using MivaFen.Content;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents the context of content extraction.
	/// </summary>
	public class PdfContentExtractionContext
	{
		private MivaFen.Mono.PluginStream textExtractionState;
		private PdfTextSearchContext textSearchContext;
		private MivaFen.Mono.StoreScope contentExtractionState;
		/// <summary>
		/// A 1 MiB buffer allocated with every context, which makes reusing one context cheaper
		/// than creating many.
		/// </summary>
		internal byte[] handlerID = new byte[1048576];

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfContentExtractionContext"/> class.
		/// </summary>
		public PdfContentExtractionContext()
		{
			textExtractionState = new MivaFen.Mono.PluginStream(null);
			contentExtractionState = new MivaFen.Mono.StoreScope(null);

			TextExtractionContext = new PdfTextExtractionContext();
		}

		internal MivaFen.Mono.PluginStream AddOutline
		{
			get { return textExtractionState; }
		}

		/// <summary>
		/// Gets or sets the PDF text extraction context.
		/// </summary>
		/// <value>The PDF text extraction context.</value>
		public PdfTextExtractionContext TextExtractionContext
		{
			// Stored in the text extraction state, not in a field of this class.
			get { return textExtractionState.TestAction; }
			set { textExtractionState.TestAction = value; }
		}

		/// <summary>
		/// Gets or sets the PDF text search context.
		/// </summary>
		/// <value>The PDF text search context.</value>
		public PdfTextSearchContext TextSearchContext
		{
			get { return textSearchContext; }
			set { textSearchContext = value; }
		}

		internal MivaFen.Mono.StoreScope ListPage
		{
			get { return contentExtractionState; }
		}

		/// <summary>
		/// Clears content extraction context.
		/// </summary>
		public void Clear()
		{
			textExtractionState.ListBuilder();
			contentExtractionState.ListBuilder();
		}
	}
}
