using MivaFen.Graphics;

namespace MivaFen.Redaction
{
    /// <summary>
    /// Represents options for content redaction.
    /// </summary>
    public class PdfContentRedactionOptions
	{
		/// <summary>
		/// Defaults to true.
		/// </summary>
		private bool includePartialCharacters;

		/// <summary>
		/// Null by default.
		/// </summary>
		private PdfColor redactionColor;

		private PdfContentRedactType contentRedactType;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfContentRedactionOptions" /> class.
		/// </summary>
		public PdfContentRedactionOptions()
		{
			includePartialCharacters = true;
			redactionColor = null;
			// Defaults to both text and images.
			contentRedactType = PdfContentRedactType.Text | PdfContentRedactType.Image;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to redact text if only part of the text symbol intersects the selection or contained within the selection in the form of polygon.
		/// </summary>
		public bool IncludePartialCharacters
		{
			get
			{
				return includePartialCharacters;
			}
			set
			{
				includePartialCharacters = value;
			}
		}

		/// <summary>
		/// Gets or sets the color used to draw fill color of area affected by the redaction.
		/// </summary>
		public PdfColor RedactionColor
		{
			get
			{
				return redactionColor;
			}
			set
			{
				redactionColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the applicable content redact type.
		/// </summary>
		public PdfContentRedactType ContentRedactType
		{
			get
			{
				return contentRedactType;
			}
			set
			{
				contentRedactType = value;
			}
		}
	}
}
