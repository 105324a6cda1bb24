namespace MivaFen.Redaction
{
    using MivaFen.Graphics;

    /// <summary>
    ///     Defines content redaction options that are applied
    ///     when redacting area in PDF document.
    /// </summary>
    public class PdfContentRedactionOptions
    {
        private bool includePartialCharacters;
        /// <summary>
        /// Left null unless set; null means no cover rectangle is drawn.
        /// </summary>
        private PdfColor redactionColor;
        /// <summary>
        /// Never set by the constructor, so it stays null unless the caller assigns it.
        /// </summary>
        private PdfColor redactedPixelsColor;
        private PdfContentRedactType contentRedactType;
        private bool duplicateRedactedImages;

        /// <summary>
        ///     Initializes a new instance of the <see cref="PdfContentRedactionOptions" /> class.
        /// </summary>
        public PdfContentRedactionOptions()
        {
            // By default characters only partly inside an area are removed too, and both text and
            // images are redacted.
            this.includePartialCharacters = true;
            // A null color means the area is not covered with a rectangle after its content is
            // removed.
            this.redactionColor = null;

            this.contentRedactType = PdfContentRedactType.Text | PdfContentRedactType.Image;
            this.duplicateRedactedImages = false;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether parial characters should be redacted.
        /// </summary>
        public bool IncludePartialCharacters
        {
            get
            {
                return this.includePartialCharacters;
            }

            set
            {
                this.includePartialCharacters = value;
            }
        }

        /// <summary>
        ///     Gets or sets a color that is used to draw redaction area.
        /// </summary>
        public PdfColor RedactionColor
        {
            get
            {
                return this.redactionColor;
            }

            set
            {
                this.redactionColor = value;
            }
        }

        /// <summary>
        ///     Gets or sets a color that is used to fill redacted pixels that belong to images.
        /// </summary>
        public PdfColor RedactedPixelsColor
        {
            get
            {
                return this.redactedPixelsColor;
            }

            set
            {
                this.redactedPixelsColor = value;
            }
        }

        /// <summary>
        ///     Gets or sets PDF content redaction type.
        /// </summary>
        public PdfContentRedactType ContentRedactType
        {
            get
            {
                return this.contentRedactType;
            }

            set
            {
                this.contentRedactType = value;
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether to duplicate images that being redacted.
        /// </summary>
        public bool DuplicateRedactedImages
        {
            get
            {
                return this.duplicateRedactedImages;
            }

            set
            {
                this.duplicateRedactedImages = value;
            }
        }
    }
}
