using MivaFen.Graphics;


namespace MivaFen.Redaction
{
	/// <summary>
	/// Specified information how to redact content on PDF page.
	/// </summary>
	public class PdfContentRedactionOptions
	{
		private bool handlerHeader;
		private PdfColor timerID;
		private PdfColor uriMap;
		private PdfContentRedactType reasonHeader;
		private bool messageToken;

		/// <summary>
		/// Constructs a new instance of PdfContentRedactionOptions.
		/// </summary>
		public PdfContentRedactionOptions()
		{
			// Partial characters are included by default, so a glyph only partly inside the area
			// is also removed.
			this.handlerHeader = true;
			// Null means no box is painted over the area after content is removed.
			this.timerID = null;
			// By default both text and images under the area are stripped.
			this.reasonHeader = (PdfContentRedactType.Text | PdfContentRedactType.Image);
			this.messageToken = false;
		}

		/// <summary>
		/// Gets or sets the IncludePartialCharacters.
		/// </summary>
		public bool IncludePartialCharacters
		{
			get
			{
				return this.handlerHeader;
			}
			set
			{
				this.handlerHeader = value;
			}
		}

		/// <summary>
		/// Gets or sets the redaction rectangle color.
		/// </summary>
		public PdfColor RedactionColor
		{
			get
			{
				return this.timerID;
			}
			set
			{
				this.timerID = value;
			}
		}

		/// <summary>
		/// Gets or sets the redacted pixels color.
		/// </summary>
		public PdfColor RedactedPixelsColor
		{
			get
			{
				return this.uriMap;
			}
			set
			{
				this.uriMap = value;
			}
		}

		/// <summary>
		/// Gets or sets the ContentRedactType.
		/// </summary>
		public PdfContentRedactType ContentRedactType
		{
			get
			{
				return this.reasonHeader;
			}
			set
			{
				this.reasonHeader = value;
			}
		}

		/// <summary>
		/// Gets or sets the duplicate redacted images is allowed when the redactio area covers an image.
		/// </summary>
		public bool DuplicateRedactedImages
		{
			get
			{
				return this.messageToken;
			}
			set
			{
				this.messageToken = value;
			}
		}
	}
}
