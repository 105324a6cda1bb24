using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Core.Cos;


namespace MivaFen.Content
{
        /// <summary>
    /// Defines options for text extraction.
    /// </summary>
    public class PdfTextExtractionOptions
    {
        #region Fields

        /// <summary>
        /// When left null the extraction bounds are unset.
        /// </summary>
        private PdfVisualRectangle mVisualExtractionBounds;
        /// <summary>
        /// Media box taken from the page, exposed internally as CloneCommand.
        /// </summary>
        private PdfStandardRectangle mMediaBox;
        private bool mIncludePartialMatches;
        private bool mEnableExtendedInformation;
        private bool mUseActualTextIfAvailable;

        #endregion Fields

        #region Constructors


        /// <summary>
        /// Create new instance of <see cref="PdfTextExtractionOptions"/>.
        /// </summary>
        public PdfTextExtractionOptions()
        {
            // On by default, so text that only overlaps the bounds is still included.
            mIncludePartialMatches = true;
            mEnableExtendedInformation = true;
        }

        /// <summary>
        /// Create new instance of <see cref="PdfTextExtractionOptions"/>.
        /// </summary>
        /// <param name="visualExtractionBounds">Visual extraction bounds.</param>
        public PdfTextExtractionOptions(PdfVisualRectangle visualExtractionBounds) : this()
        {
            mVisualExtractionBounds = visualExtractionBounds;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets rectangle used for visual text extraction.
        /// </summary>
        /// <value>Rectangle used for visual text extraction.</value>
        public PdfVisualRectangle VisualExtractionBounds
        {
            get => mVisualExtractionBounds;
            set => mVisualExtractionBounds = value;
        }

        /// <summary>
        /// Internal access to the stored media box, not set by either constructor.
        /// </summary>
        internal PdfStandardRectangle CloneCommand
        {
            get => mMediaBox;
            set => mMediaBox = value;
        }

        /// <summary>
        /// Gets or sets value indicating whether to include text objects partially inside extraction bounds.
        /// </summary>
        /// <value>Value indicating whether to include text objects partially inside extraction bounds.</value>
        public bool IncludePartialMatches
        {
            get => mIncludePartialMatches;
            set => mIncludePartialMatches = value;
        }

        /// <summary>
        /// Gets or sets value indicating whether to include extended information.
        /// </summary>
        public bool EnableExtendedInformation
        {
            get => mEnableExtendedInformation;
            set => mEnableExtendedInformation = value;
        }

        /// <summary>
        /// Gets or sets value indicating whether to use ActualText when available.
        /// </summary>
        public bool UseActualTextIfAvailable
        {
            get => mUseActualTextIfAvailable;
            set => mUseActualTextIfAvailable = value;
        }

        #endregion Properties
    }
}
