using MivaFen.Graphics;

namespace MivaFen.Redaction
{
    /// <summary>
    /// Represents options that are used during content redaction operation.
    /// </summary>
    /// <example>
    /// This sample shows how to redact text from PDF:
    /// <code lang="cs"><![CDATA[
    /// using System;
    /// using System.IO;
    /// using System.Reflection;
    /// using MivaFen;
    /// using MivaFen.Redaction;
    /// 
    /// string templateDocumentPath = @".\Data\TestDocument.pdf";
    /// byte[] sourceData = File.ReadAllBytes(templateDocumentPath);
    /// MemoryStream output = new MemoryStream(sourceData.Length);
    /// 
    /// using (PdfFixedDocument doc = new PdfFixedDocument(sourceData))
    /// {
    ///     // Redact 2 areas on the first page of the document. 
    ///     PdfContentRedactor cr = new PdfContentRedactor(doc.Pages[0]);
    ///     cr.RedactArea(new PdfVisualRectangle(new PointF(70, 55), new PointF(467, 108)));
    ///     cr.RedactArea(new PdfVisualRectangle(new PointF(70, 566), new PointF(294, 595)));
    ///     
    ///     PdfContentRedactionOptions options = new PdfContentRedactionOptions();
    ///     options.IncludePartialCharacters = false;
    ///     options.DuplicateRedactedImages = false;
    ///     options.RedactedPixelsColor = null;
    ///     
    ///     // Redact 2 more areas on the second page of the document.
    ///     cr = new PdfContentRedactor(doc.Pages[1]);
    ///     cr.BeginRedaction();
    ///     cr.RedactArea(new PdfVisualRectangle(new PointF(188, 98), new PointF(556, 130)), options);
    ///     cr.RedactArea(new PdfVisualRectangle(new PointF(188, 355), new PointF(510, 384)), options);
    /// 
    ///     // Apply all the changes on the second page at once.
    ///     cr.ApplyRedaction();
    ///     
    ///     // Redact all annotations on the first page of the document.
    ///     cr = new PdfContentRedactor(doc.Pages[0]);
    ///     cr.RedactAnnotations();
    /// 
    ///     // Save redacted document.
    ///     doc.Save(output);
    /// }
    /// ]]></code>
    /// </example>
    public class PdfContentRedactionOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfContentRedactionOptions"/> class with default settings. 
        /// </summary>
        public PdfContentRedactionOptions()
        {
            // These defaults match the values RedactArea uses when a caller passes only a
            // rectangle and colour: text and images are both removed and partly covered characters
            // count as covered.
            IncludePartialCharacters = true;
            // A null colour means the redacted area is left uncovered; RedactContent draws a
            // rectangle only for areas whose colour is not null.
            RedactionColor = null;
            // The flags are combined with bitwise OR, so one area can remove both kinds of
            // content. Clearing a flag leaves that kind of content untouched.
            ContentRedactType = PdfContentRedactType.Image | PdfContentRedactType.Text;
            // False keeps the image resource shared. This value is not stored per area: the
            // redactor keeps only the value from the last RedactArea call and uses it for the
            // whole page.
            DuplicateRedactedImages = false;
        }
        
        private bool propertyIncludePartialCharacters;
        private PdfColor propertyRedactionColor;
        /// <summary>
        /// Unlike RedactionColor, this colour is stored per area and passed on to the parser, not
        /// drawn on the page directly.
        /// </summary>
        private PdfColor propertyRedactedPixelsColor;
        private PdfContentRedactType _contentRedactType;
        private bool _duplicateRedactedImages;

        /// <summary>
        /// Gets or sets a flag specifying whether to include partial characters in the redaction area. Default value is <b>true</b>.
        /// </summary>
        public bool IncludePartialCharacters
        {
            get { return propertyIncludePartialCharacters; }
            set { propertyIncludePartialCharacters = value; }
        }

        /// <summary>
        /// Gets or sets the color of the mask to use instead of the redacted area. The default value is <b>null</b> (no color).
        /// </summary>
        public PdfColor RedactionColor
        {
            get 
        { 
            return propertyRedactionColor; 
        }
            set 
            { 
                propertyRedactionColor = value; 
            }
        }

        /// <summary>
        /// Gets or sets the color to mark the part of an image taken by redaction area. The default value is <b>null</b> (no color).
        /// </summary>
        public PdfColor RedactedPixelsColor
        {
            get 
            {

                return propertyRedactedPixelsColor;
            }
            set 
            {
                propertyRedactedPixelsColor = value; 
            }
        }

        /// <summary>
        /// Gets or sets the type of content to redact. The default value is <b>PdfContentRedactType.Image | PdfContentRedactType.Text</b>.
        /// </summary>
        public PdfContentRedactType ContentRedactType
        {
            get 
            {
                return _contentRedactType; 
            }
            set 
            {
                _contentRedactType = value; 
            }
        }

        /// <summary>
        /// Gets or sets a flag specifying whether to duplicate image resource when redacting images. The default value is <b>false</b>.
        /// </summary>
        public bool DuplicateRedactedImages
        {
            get 
            {
                return _duplicateRedactedImages; 
            }
            set 
            {

                _duplicateRedactedImages = value; 
            }
        }
    }
}
