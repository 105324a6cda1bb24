using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents options to control the behavior of the text extraction.
	/// </summary>
	public class PdfTextExtractionOptions
	{
		/// <summary>
		/// Create a new instance of PdfTextExtractionOptions.
		/// </summary>
		public PdfTextExtractionOptions()
		{
			// Partial matches and extended information default to on; ActualText replacement
			// defaults to off.
			_includePartialMatches = true;
			_enableExtendedInformation = true;
		}

		/// <summary>
		/// Create a new instance of PdfTextExtractionOptions.
		/// </summary>
		/// <param name="visualExtractionBounds">Text extraction bounds in device coordinates (points).</param>
		public PdfTextExtractionOptions(PdfVisualRectangle visualExtractionBounds) : this()
		{
			_visualExtractionBounds = visualExtractionBounds;
		}

		/// <summary>
		/// Left null unless the bounds constructor or setter assigns it.
		/// </summary>
		private PdfVisualRectangle _visualExtractionBounds;
		/// <summary>
		/// Internal only, and never assigned by either constructor, so it stays null until set from
		/// inside the assembly.
		/// </summary>
		private PdfStandardRectangle _splitReference;
		private bool _includePartialMatches;
		private bool _enableExtendedInformation;
		/// <summary>
		/// Backs UseActualTextIfAvailable; when false, text is taken from the marked content itself
		/// rather than its ActualText.
		/// </summary>
		private bool _useActualText;

		/// <summary>
		/// Gets or sets the text extraction bounds in device coordinates (points).
		/// </summary>
		public PdfVisualRectangle VisualExtractionBounds
		{
			get { return _visualExtractionBounds; }
			set { _visualExtractionBounds = value; }
		}

		internal PdfStandardRectangle SplitReference
		{
			get { return _splitReference; }
			set { _splitReference = value;}
		}

		/// <summary>
		/// Gets or sets the value which indicates whether to include partial matches or not.
		/// </summary>
		public bool IncludePartialMatches
		{
			get { return _includePartialMatches; }
			set { _includePartialMatches = value; }
		}

		/// <summary>
		/// Gets or sets the value which indicates whether to include extended information or not.
		/// </summary>
		public bool EnableExtendedInformation
		{
			get { return _enableExtendedInformation; }
			set { _enableExtendedInformation = value; }
		}

		/// <summary>
		/// Gets or sets whether to append text from 'ActualText' property of marked content
		/// if possible and if 'ActualText' isn't empty. Otherwise append text from marked content.
		/// </summary>
		public bool UseActualTextIfAvailable
		{
			get { return _useActualText; }
			set { _useActualText = value; }
		}
	}
}
