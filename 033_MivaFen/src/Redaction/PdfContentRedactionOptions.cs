using MivaFen.Graphics;
using MivaFen.Uwp;


namespace MivaFen.Redaction
{
    /// <summary>
    /// Redaction options for redacted area.
    /// </summary>
    public class PdfContentRedactionOptions
    {
        /// <summary>
        /// Defaults are set in the constructor, so a new options object redacts text and images,
        /// includes partial characters, draws no overlay and edits images in place.
        /// </summary>
        private bool _includePartialCharacters;

        private PdfColor _redactionColor;

        /// <summary>
        /// Left null by default; RedactArea stores this value per area and passes it on to the
        /// parser as the pixel colour list.
        /// </summary>
        private PdfColor _redactedPixelsColor;

        private PdfContentRedactType _contentRedactType;

        private bool _duplicateRedactedImages = false;

        /// <summary>
        /// Creates new instance of PdfContentRedactionOptions.
        /// </summary>
         public PdfContentRedactionOptions()
        {
            _includePartialCharacters = true;
            _redactionColor = null;
            // Flags value: text and images are combined with a bitwise OR, so vector graphics stay
            // untouched unless added.
            _contentRedactType = PdfContentRedactType.Text | PdfContentRedactType.Image;
            _duplicateRedactedImages = false;
        }

        /// <summary>
        /// Gets or sets value indicating whether to include partially intersected characters int redaction area.
        /// </summary>
        public bool IncludePartialCharacters
        {
            get
            {
                return _includePartialCharacters;
            }
            set
            {
                _includePartialCharacters = value;
            }
        }

        /// <summary>
        /// Gets or sets color of the redaction overlay. No overlay is drawn when the color is null.
        /// </summary>
        public PdfColor RedactionColor
        {
            get { return _redactionColor; }
            set { _redactionColor = value; }
        }

        /// <summary>
        /// Gets or sets color of the pixels that were redacted in images. 
        /// </summary>
        public PdfColor RedactedPixelsColor
        {
            get { return _redactedPixelsColor; }
            set { _redactedPixelsColor = value; }
        }

        /// <summary>
        /// Gets or sets which content types to redact - text, images, vector graphics or combination of any.
        /// </summary>
        public PdfContentRedactType ContentRedactType
        {
            get { return _contentRedactType; }
            set { _contentRedactType = value; }
        }

        /// <summary>
        /// Gets or sets whether images with redacted pixels will be created as new images or will modify original image.
        /// </summary>
        public bool DuplicateRedactedImages
        {
            // The redactor keeps only one value of this for all areas, and the last RedactArea
            // call before applying wins.
            get { return _duplicateRedactedImages; }
            set { _duplicateRedactedImages = value; }
        }
    }
}
