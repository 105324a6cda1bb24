using MivaFen.Graphics;

namespace MivaFen.Redaction
{
	/// <summary>
	/// Represents content redaction options.
	/// </summary>
	public class PdfContentRedactionOptions
	{
		/// <summary>
		/// Initializes a new instance of PdfContentRedactionOptions class.
		/// </summary>
		public PdfContentRedactionOptions()
		{
			// Defaults redact text and images together, fully removing any character that only
			// partly overlaps the area, with no box painted because the color is null.
			m_IncludePartialCharacters = true;
			m_RedactionColor = null;
			m_ContentRedactType = PdfContentRedactType.Text | PdfContentRedactType.Image;
			// RedactedPixelsColor is left unset here, so it stays null unless a caller assigns it.
			m_DuplicateRedactedImages = false;
		}

		/// <summary>
		/// Gets or sets value indicates whether content parts (with some pixels are in bounds of redaction area) is fully redacted.
		/// </summary>
		public bool IncludePartialCharacters
		{
			get { return m_IncludePartialCharacters; }
			set { m_IncludePartialCharacters = value; }
		}

		/// <summary>
		/// Gets or sets color that will used to redact content.
		/// </summary>
		public PdfColor RedactionColor
		{
			get { return m_RedactionColor; }
			set { m_RedactionColor = value; }
		}

		/// <summary>
		/// Gets or sets color that will used to redact content pixels.
		/// </summary>
		public PdfColor RedactedPixelsColor
		{
			get { return m_RedactedPixelsColor; }
			set { m_RedactedPixelsColor = value; }
		}

		/// <summary>
		/// Gets or sets value indicating what content type will be redacted.
		/// </summary>
		public PdfContentRedactType ContentRedactType
		{
			get { return m_ContentRedactType; }
			set { m_ContentRedactType = value; }
		}

		/// <summary>
		/// Gets or sets value indicating whether to duplicate redacted images.
		/// </summary>
		public bool DuplicateRedactedImages
		{
			get { return m_DuplicateRedactedImages; }
			set { m_DuplicateRedactedImages = value; }
		}

		/// <summary>
		/// Each field is copied per area by PdfContentRedactor.RedactArea, except
		/// DuplicateRedactedImages, where the last area's value wins.
		/// </summary>
		private bool m_IncludePartialCharacters;
		private PdfColor m_RedactionColor;
		private PdfColor m_RedactedPixelsColor;
		private PdfContentRedactType m_ContentRedactType;
		private bool m_DuplicateRedactedImages;
	}
}
