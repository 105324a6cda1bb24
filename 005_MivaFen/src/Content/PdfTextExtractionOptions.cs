/*
 * Carries the settings for a text extraction: a visual bounds rectangle, a separate internally
 * exposed standard rectangle, and three flags. The bounds constructor chains to the parameterless
 * one, so both constructors start with partial matches and extended information on and actual-text
 * use off.
 */
using MivaFen.Graphics;

namespace MivaFen.Content
{
	public class PdfTextExtractionOptions
	{
		private PdfVisualRectangle _visualExtractionBounds;
		private PdfStandardRectangle _extractionBounds;
		private bool _includePartialMatches;
		private bool _enableExtendedInformation;
		private bool _useActualText;

		public PdfTextExtractionOptions()
		{
			// Only these two flags are set here; _useActualText stays false and both rectangles
			// stay null until assigned.
			_includePartialMatches = true;
			_enableExtendedInformation = true;
		}

		public PdfTextExtractionOptions(PdfVisualRectangle visualExtractionBounds)
			: this()
		{
			_visualExtractionBounds = visualExtractionBounds;
		}

		public PdfVisualRectangle VisualExtractionBounds
		{
			get
			{
				return _visualExtractionBounds;
			}
			set
			{
				_visualExtractionBounds = value;
			}
		}

		internal PdfStandardRectangle QuoteTextFile
		{
			get
			{
				return _extractionBounds;
			}
			set
			{
				_extractionBounds = value;
			}
		}

		public bool IncludePartialMatches
		{
			get
			{
				return _includePartialMatches;
			}
			set
			{
				_includePartialMatches = value;
			}
		}

		public bool EnableExtendedInformation
		{
			get
			{
				return _enableExtendedInformation;
			}
			set
			{
				_enableExtendedInformation = value;
			}
		}

		public bool UseActualTextIfAvailable
		{
			get
			{
				return _useActualText;
			}
			set
			{
				_useActualText = value;
			}
		}
	}
}
