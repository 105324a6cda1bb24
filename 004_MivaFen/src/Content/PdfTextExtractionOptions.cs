using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Defines options for text search operation.
    /// </summary>
    public class PdfTextExtractionOptions
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfTextExtractionOptions()
        {
            // Partial matches and extended per-character details are both on by default.
            // UseActualTextIfAvailable is never set here, so it starts false and raw glyph text is
            // preferred.
            IncludePartialMatches = true;
            // Defaulting this to true trades extraction speed for per-character font and colour
            // data; turn it off when only plain text is needed.
            EnableExtendedInformation = true;
        }

        /// <summary>
        /// Constructor with area of a visible page to extract. The visible page is cropped page area defined by CropBox, MediaBox, or some standard paper size.
        /// </summary>
        /// <param name="visualExtractionBounds">The bounds, in visible page units, of a visible page to extract.</param>
        public PdfTextExtractionOptions(PdfVisualRectangle visualExtractionBounds) : this()
        {
            // Chaining to this() keeps the default flags when bounds are given. Leaving bounds
            // unset means no area limit is applied.
            VisualExtractionBounds = visualExtractionBounds;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets value that specified area of the visible page to extract text from. If this value is specified then only text that is located inside this area will be returned.
        /// </summary>
        public PdfVisualRectangle VisualExtractionBounds { get; set; }

        /// <summary>
        /// Internal only and set by neither constructor, so it keeps its default unless assigned
        /// within the assembly.
        /// </summary>
        internal PdfStandardRectangle UpdatePlugin
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets value that indicates if options will return results if not exact match is found. When value is set to true, match.Length contains actual number of returned characters if match is found, or requested match length if match is not found.
        /// </summary>
        public bool IncludePartialMatches
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets value that indicates if operations with options will extracted additional information for each character, such as font child properties and color values. Enabling this options may slow down the text extraction process.
        /// </summary>
        public bool EnableExtendedInformation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets value that indicates if content generators should use the actual text that an alternative description represents if it is specified. When ActualText is specified the extracted text will contain actual text for each glyph. When this property is false, extracted text will represent Unicode letter character, ligature resolved Unicode characters or control code characters.
        /// </summary>
        public bool UseActualTextIfAvailable
        {
            get;
            set;
        }

        #endregion
    }
}
