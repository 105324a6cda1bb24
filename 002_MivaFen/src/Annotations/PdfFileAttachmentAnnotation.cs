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
            CosAnnotation[PdfNames.Subtype] = PdfNames.FileAttachment;
            CosAnnotation[PdfNames.Name] = PdfNames.PushPin;
            CosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 20, 20 });
            annotationType = PdfAnnotationType.FileAttachment;
            Print = true;
            attachment = new PdfDocumentFileAttachment();
            CosAnnotation[PdfNames.FS] = attachment.FileSpecification.Dictionary;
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
            get { return CosAnnotation.GetKeyValueAsString("/Name", "/").Substring(1); }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("IconName");
                }
                CosAnnotation[PdfNames.Name] = new PdfCosName("/" + value);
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
        /// The icon colour, /C; null when absent.
        /// </summary>
        public PdfColor InteriorColor
        {
            get { return ReadColor(PdfNames.C.Value, null); }
            set { CosAnnotation[PdfNames.C] = value != null ? ColorArray(value, "InteriorColor") : null; }
        }

        /// <summary>
        /// The outline colour, kept under the private key text annotations use; black when absent.
        /// </summary>
        public PdfColor OutlineColor
        {
            get { return ReadColor("/XFPDF:OC", new PdfRgbColor(0, 0, 0)); }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("OutlineColor");
                }
                CosAnnotation["/XFPDF:OC"] = ColorArray(value, "OutlineColor");
            }
        }

        private PdfColor ReadColor(string key, PdfColor absent)
        {
            PdfCosArray components = CosAnnotation[key] as PdfCosArray;
            double[] c = components != null ? components.ToDoubleArray() : new double[0];
            switch (c.Length)
            {
                case 1:
                    return new PdfGrayColor(c[0]);
                case 3:
                    return new PdfRgbColor((byte)(255 * c[0] + .5), (byte)(255 * c[1] + .5), (byte)(255 * c[2] + .5));
                case 4:
                    return new PdfCmykColor(c[0], c[1], c[2], c[3]);
                default:
                    return absent;
            }
        }

        private static PdfCosArray ColorArray(PdfColor color, string name)
        {
            PdfColorSpaceType type = color.ColorSpace.Type;
            if (type != PdfColorSpaceType.Gray && type != PdfColorSpaceType.Rgb && type != PdfColorSpaceType.Cmyk)
            {
                throw new ArgumentOutOfRangeException(name, name + " must be Gray, RGB or CMYK.");
            }
            return new PdfCosArray(color.Components);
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
                    CosAnnotation[PdfNames.FS] = attachment.FileSpecification.Dictionary;
                }
                return attachment;
            }
        }
    }
}
