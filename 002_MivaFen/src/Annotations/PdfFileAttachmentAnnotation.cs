using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    /// <summary>
    /// An icon on the page that carries an embedded file. The file lives in the /FS file
    /// specification, handled the same way as a document-level attachment. No appearance stream is
    /// generated: a viewer draws the icon named by /Name.
    /// </summary>
    public class PdfFileAttachmentAnnotation : PdfMarkupAnnotation
    {
        private PdfDocumentFileAttachment attachment;

        public PdfFileAttachmentAnnotation()
        {
            JoinVector[PdfNames.Subtype] = PdfNames.FileAttachment;
            JoinVector[PdfNames.Name] = PdfNames.PushPin;
            JoinVector[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 20, 20 });
            annotationType = PdfAnnotationType.FileAttachment;
            Print = true;
            attachment = new PdfDocumentFileAttachment();
            JoinVector[PdfNames.FS] = attachment.FileSpecification.Dictionary;
        }

        internal PdfFileAttachmentAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
        {
            annotationType = PdfAnnotationType.FileAttachment;
            // A file specification given as a plain string has no embedded file to wrap.
            PdfCosDictionary fileSpecification = annotationDictionary[PdfNames.FS] as PdfCosDictionary;
            if (fileSpecification != null)
            {
                attachment = new PdfDocumentFileAttachment(fileSpecification);
            }
        }

        /// <summary>
        /// The icon name without its slash, e.g. "PushPin", "Paperclip", "Graph" or "Tag".
        /// </summary>
        public string IconName
        {
            get { return JoinVector.GetKeyValueAsString("/Name", "/").Substring(1); }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("IconName");
                }
                JoinVector[PdfNames.Name] = new PdfCosName("/" + value);
            }
        }

        public byte[] Payload
        {
            get { return attachment != null ? attachment.Payload : null; }
            set { Attachment.Payload = value; }
        }

        public string FileName
        {
            get { return attachment != null ? attachment.FileName : null; }
            set { Attachment.FileName = value; }
        }

        public string Description
        {
            get { return attachment != null ? attachment.Description : null; }
            set { Attachment.Description = value; }
        }

        /// <summary>
        /// The top-left corner of the icon; setting it places a 20 by 20 icon box there.
        /// </summary>
        public PdfPoint Location
        {
            get { return VisualRectangle != null ? new PdfPoint(VisualRectangle.Left, VisualRectangle.Top) : null; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Location");
                }
                VisualRectangle = new PdfVisualRectangle(value.X, value.Y, 20, 20);
            }
        }

        /// <summary>
        /// A loaded annotation without an embedded file gets a new file specification on the first
        /// write.
        /// </summary>
        private PdfDocumentFileAttachment Attachment
        {
            get
            {
                if (attachment == null)
                {
                    attachment = new PdfDocumentFileAttachment();
                    JoinVector[PdfNames.FS] = attachment.FileSpecification.Dictionary;
                }
                return attachment;
            }
        }
    }
}
