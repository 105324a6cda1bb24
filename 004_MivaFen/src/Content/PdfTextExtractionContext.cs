/*
 * Holds the options for one text extraction: a visual bounds rectangle, an internal standard
 * rectangle and three flags. The class only stores these values and never checks them.
 */
namespace MivaFen.Content
{
    using MivaFen.Graphics;

    public class PdfTextExtractionContext
    {
        private PdfVisualRectangle visualExtractionBounds;

        private PdfStandardRectangle extractionBounds;

        private bool includePartialMatches;

        private bool enableExtendedInformation;

        private bool useActualTextIfAvailable;

        /// <summary>
        /// Partial matches and extended information start on, while actual-text use stays off at
        /// its field default.
        /// </summary>
        public PdfTextExtractionContext()
        {
            this.includePartialMatches = true;

            this.enableExtendedInformation = true;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the two flags set there are on here as
        /// well.
        /// </summary>
        public PdfTextExtractionContext(PdfVisualRectangle visualExtractionBounds)
            : this()
        {
            this.visualExtractionBounds = visualExtractionBounds;
        }

        public PdfVisualRectangle VisualExtractionBounds
        {
            get
            {
                return this.visualExtractionBounds;
            }

            set
            {
                this.visualExtractionBounds = value;
            }
        }

        /// <summary>
        /// Reads and writes the extractionBounds field, which is kept apart from
        /// VisualExtractionBounds, so setting one leaves the other unchanged.
        /// </summary>
        internal PdfStandardRectangle ExtractDisk
        {
            get
            {
                return this.extractionBounds;
            }
            set
            {
                this.extractionBounds = value;
            }
        }

        public bool IncludePartialMatches
        {
            get
            {
                return this.includePartialMatches;
            }
            set
            {
                this.includePartialMatches = value;
            }
        }

        public bool EnableExtendedInformation
        {
            get
            {
                return this.enableExtendedInformation;
            }
            set
            {
                this.enableExtendedInformation = value;
            }
        }

        /// <summary>
        /// Off unless set, since neither constructor turns it on.
        /// </summary>
        public bool UseActualTextIfAvailable
        {
            get
            {
                return this.useActualTextIfAvailable;
            }
            set
            {
                this.useActualTextIfAvailable = value;
            }
        }
    }
}
