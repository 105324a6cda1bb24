using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents the text extraction options.
    /// </summary>
    public class PdfTextExtractionOptions
    {
        /// <summary>
        /// The visual bounds are public; the standard-rectangle bounds are internal only.
        /// </summary>
        private PdfVisualRectangle visualExtractionBounds;
        private PdfStandardRectangle extractionBoundsStandard;

        private bool includePartialMatches;
        private bool enableExtendedInformation;
        private bool useActualTextIfAvailable;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTextExtractionOptions"/> class.
        /// </summary>
        public PdfTextExtractionOptions()
        {
            // Partial matches and extended information default to on; actual-text use defaults to
            // off.
            this.includePartialMatches = true;
            this.enableExtendedInformation = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTextExtractionOptions"/> class.
        /// </summary>
        /// <param name="visualExtractionBounds">The bounds for text extraction. Positions relative to visual page rectangle.</param>
        public PdfTextExtractionOptions(PdfVisualRectangle visualExtractionBounds)
            : this()
        {
            // Chains to the default constructor, so the default flags still apply.
            this.visualExtractionBounds = visualExtractionBounds;
        }

        /// <summary>
        /// Gets or sets the bounds for text extraction. Positions relative to visual page rectangle.
        /// </summary>
        public PdfVisualRectangle VisualExtractionBounds
        {
            get { return this.visualExtractionBounds; }
            set { this.visualExtractionBounds = value; }
        }

        internal PdfStandardRectangle ExtractionBoundsStandard
        {
            get { return this.extractionBoundsStandard; }
            set { this.extractionBoundsStandard = value; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether partial text matches should be included when extraction by text bounds.
        /// </summary>
        public bool IncludePartialMatches
        {
            get { return this.includePartialMatches; }
            set { this.includePartialMatches = value; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether extended information about extracted text should be included.
        /// </summary>
        public bool EnableExtendedInformation
        {
            get { return this.enableExtendedInformation; }
            set { this.enableExtendedInformation = value; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether use actual text (if available) as extracted text value or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use actual text if available]; otherwise, <c>false</c>.
        /// </value>
        public bool UseActualTextIfAvailable
        {
            get { return this.useActualTextIfAvailable; }
            set { this.useActualTextIfAvailable = value; }
        }
    }
}
