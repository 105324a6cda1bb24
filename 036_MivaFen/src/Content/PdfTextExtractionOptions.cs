using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Provides additional options that can influence produced result while extracting text from given PDF page.
    /// </summary>
    public class PdfTextExtractionOptions
    {
        /// <summary>
        /// Initializes a new instance of the PdfTextExtractionOptions class.
        /// </summary>
        public PdfTextExtractionOptions()
        {
            // Partial matches and extended information are on unless turned off;
            // UseActualTextIfAvailable keeps the bool default of false.
            m_includePartialMatches = true;
            m_enableExtendedInformation = true;
        }

        /// <summary>
        /// Initializes a new instance of the PdfTextExtractionOptions class.
        /// </summary>
        /// <param name="visualExtractionBounds">Visual extraction bounds.</param>
        public PdfTextExtractionOptions(PdfVisualRectangle visualExtractionBounds)
            : this()
        {
            m_visualExtractionBounds = visualExtractionBounds;
        }

        /// <summary>
        /// Visual rectangle for extracting text that overlaps given visual bounds.
        /// </summary>
        public PdfVisualRectangle VisualExtractionBounds
        {
            get
            {
                return m_visualExtractionBounds;
            }

            set
            {
                m_visualExtractionBounds = value;
            }
        }

        /// <summary>
        /// Stored on its own and never derived from VisualExtractionBounds here, so it changes only
        /// when assigned directly.
        /// </summary>
        internal PdfStandardRectangle VisualStandardExtractionBounds
        {
            get
            {
                return m_visualStandardExtractionBounds;
            }

            set
            {
                m_visualStandardExtractionBounds = value;
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether result should include text that partially matches extraction bounds.
        /// </summary>
        public bool IncludePartialMatches
        {
            get
            {
                return m_includePartialMatches;
            }

            // When false, text that only partly overlaps the extraction bounds is left out of the
            // result.
            set
            {
                m_includePartialMatches = value;
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether result should include additional information object in result objects.
        /// </summary>
        public bool EnableExtendedInformation
        {
            get
            {
                return m_enableExtendedInformation;
            }

            set
            {
                m_enableExtendedInformation = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text should be taken from the <see cref="PdfTextQueryResult.Text"/> property the "Extended Information" object
        /// if the <see cref="Content.ExtendedTextInformation.ActualText"/> property has non-empty value</summary>
        public bool UseActualTextIfAvailable
        {
            get
            {
                return m_useActualTextIfAvailable;
            }

            // Takes effect only when the ActualText value is non-empty; otherwise the normal text
            // is used.
            set
            {
                m_useActualTextIfAvailable = value;
            }
        }

        /// <summary>
        /// Stays unset when the parameterless constructor is used and no bounds are assigned
        /// afterwards.
        /// </summary>
        private PdfVisualRectangle m_visualExtractionBounds;

        // Custom bounds in PDF coordinate system are saved to avoid it frequent conversions
        private PdfStandardRectangle m_visualStandardExtractionBounds;

        // If true, result contains text that partially matches extraction bounds.
        private bool m_includePartialMatches;

        // If true, result contains additional information object in result objects.
        private bool m_enableExtendedInformation;

        /// <summary>
        /// Value indicating whether to use value in the <see cref="Content.ExtendedTextInformation.ActualText"/> property of the "Extended Information" object if it is present.
        /// </summary>
        private bool m_useActualTextIfAvailable;
    }
}
