using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Representation of an optional PDF text extraction context.
    /// </summary>
    public class PdfTextExtractionContext
    {
        /// <summary>
        /// Creates new instance of an optional PDF text extraction context.
        /// </summary>
        public PdfTextExtractionContext()
        {
            // By default partial matches are included and extended information is returned; actual
            // text is off.
            m_includePartialMatches = true;
            m_enableExtendedInformation = true;
        }

        /// <summary>
        /// Creates new instance of an optional PDF text extraction context.
        /// </summary>
        /// <param name="visualExtractionBounds">Visual bounds for extraction of text.</param>
        public PdfTextExtractionContext(PdfVisualRectangle visualExtractionBounds)
            : this()
        {
            m_visualExtractionBounds = visualExtractionBounds;
        }

        /// <summary>
        /// Gets visual bounds for extraction of text fragments. Setting a dimension to 0 means the dimension is not used to limit visual extraction of text fragments.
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
        /// Internal counterpart of the visual bounds, kept separately and not derived from them
        /// here.
        /// </summary>
        internal PdfStandardRectangle StandardExtractionBounds
        {
            get
            {
                return m_standardExtractionBounds;
            }
            set
            {
                m_standardExtractionBounds = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text fragments that are not entirely within the specified parameters of the method should be returned.
        /// </summary>
        public bool IncludePartialMatches
        {
            get
            {
                return m_includePartialMatches;
            }
            set
            {
                m_includePartialMatches = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the extended information about the text is returned.
        /// </summary>
        /// <remarks>
        /// The extended information includes PDF text fragments.
        /// </remarks>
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
        /// Gets or sets a value indicating whether actual text is used instead of PDF text content if available.
        /// </summary>
        public bool UseActualTextIfAvailable
        {
            get
            {
                return m_useActualText;
            }
            set
            {
                m_useActualText = value;
            }
        }

        private PdfVisualRectangle m_visualExtractionBounds;
        private PdfStandardRectangle m_standardExtractionBounds;
        private bool m_includePartialMatches;
        private bool m_enableExtendedInformation;
        private bool m_useActualText;
    }
}
