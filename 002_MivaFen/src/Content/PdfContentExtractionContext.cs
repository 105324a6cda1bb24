using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Content
{
#region PdfContentExtractionContext
	/// <summary>
	/// Provides additional information used in the text extraction process.
	/// </summary>
	public class PdfContentExtractionContext
	{
		/// <summary>
		/// Created with a null argument, this holds the text-extraction settings exposed through
		/// TextExtractionOptions.
		/// </summary>
		private MivaFen.NetCore.TextExtractionContext textExtraction;
		private MivaFen.NetCore.ContentExtractionContext contentExtraction;
		
		/// <summary>
		/// Creates instance of PdfContentExtractionContext class with default settings.
		/// </summary>
		public PdfContentExtractionContext()
		{
			this.textExtraction = new MivaFen.NetCore.TextExtractionContext(null);
			this.contentExtraction = new MivaFen.NetCore.ContentExtractionContext(null);
		}
		
		internal MivaFen.NetCore.TextExtractionContext TextExtraction {
			get { return this.textExtraction; }
		}
		
		/// <summary>
		/// Gets or sets text extraction options. Used when extracting text from page.
		/// </summary>
		/// <seealso cref="PdfTextExtractionOptions"/>
		/// <seealso cref="PdfPage.ExtractText"/>
		public PdfTextExtractionOptions TextExtractionOptions {
			// Reads and writes straight through to the held object, so a change is seen by every
			// user of this context.
			get { return this.textExtraction.TextExtractionOptions; }
			set { this.textExtraction.TextExtractionOptions = value; }
		}
		
		internal MivaFen.NetCore.ContentExtractionContext ContentExtraction {
			get { return this.contentExtraction; }
		}

		/// <summary>
		/// Clears extraction state.
		/// </summary>
		public void Clear()
		{
			this.textExtraction.Clear();
			this.contentExtraction.Clear();
		}
	}
#endregion
} // namespace MivaFen.Content
