using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Settings for text extraction. By default, partial matches and extended information are on,
	/// and actual text is off.
	/// </summary>
	public class PdfTextExtractionContext
	{
        private PdfVisualRectangle fVisualExtractionBounds;
        private PdfStandardRectangle fDeviceExtractionBounds;
        private bool fIncludePartialMatches;
        private bool fEnableExtendedInformation;
        private bool fUseActualTextIfAvailable;

		public PdfTextExtractionContext()
		{
            fIncludePartialMatches = true;
            fEnableExtendedInformation = true;
		}

		/// <summary>
		/// Chains to the default constructor so that the same defaults apply when bounds are given.
		/// </summary>
		public PdfTextExtractionContext(PdfVisualRectangle visualExtractionBounds)
			: this()
		{
            this.fVisualExtractionBounds = visualExtractionBounds;
		}

		/// <summary>
		/// Gets or sets visual extraction bounds.
		/// </summary>
		public PdfVisualRectangle VisualExtractionBounds
		{
            get { return this.fVisualExtractionBounds; }
            set { this.fVisualExtractionBounds = value; }
		}

		/// <summary>
		/// Gets or sets device extraction bounds.
		/// </summary>
		internal PdfStandardRectangle DeviceExtractionBounds
		{
            get { return this.fDeviceExtractionBounds; }
            set { this.fDeviceExtractionBounds = value; }
		}

		/// <summary>
		/// Gets or sets whether partial mathces of expected text will be returned. Default value is true.
		/// </summary>
		public bool IncludePartialMatches
		{
            get { return this.fIncludePartialMatches; }
            set { this.fIncludePartialMatches = value; }
		}

		/// <summary>
		/// Gets or sets whether additional information about selection start and end points in text fragments will be returned. 
		/// Use <see cref="PdfTextFragment.ExtractTextFragment(int,int)"/> method to obtain exact fragment part.
		/// Default value is true.
		/// </summary>
		public bool EnableExtendedInformation
		{
            get { return this.fEnableExtendedInformation; }
            set { this.fEnableExtendedInformation = value; }
		}

		/// <summary>
		/// Gets or sets whether text specified in Actual Text MarkedContent property will be used instead of text representation specified in Tj operators.
		/// </summary>
		public bool UseActualTextIfAvailable
		{
            get { return this.fUseActualTextIfAvailable; }
            set
            {
                this.fUseActualTextIfAvailable = value;
            }
		}
	}
}
