using System;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;
using MivaFen.View.Wpf;

namespace MivaFen.View
{
    /// <summary>
    /// Represents a page of a <see cref="PdfVisualDocument"/> with the visual wrappers of its
    /// annotations and form fields.
    /// </summary>
    public class PdfVisualPage
    {
        private PdfPage page;
        private PdfVisualDocument document;
        private int sequenceNumber;
        private PdfVisualAnnotationCollection visualAnnotations;
        private PdfVisualFieldCollection visualFields;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfVisualPage"/> class.
        /// </summary>
        /// <param name="page">Fixed document page.</param>
        public PdfVisualPage(PdfPage page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }
            this.page = page;

            // The page's annotations are wrapped without notices (the page is in no document yet);
            // the field collection then puts its widgets in place of the plain wrappers.
            visualAnnotations = new PdfVisualAnnotationCollection(this);
            visualAnnotations.SuppressNotifications = true;
            for (int i = 0; i < page.Annotations.Count; i++)
            {
                visualAnnotations.Add(PdfVisualAnnotation.Create(page.Annotations[i]));
            }
            visualAnnotations.SuppressNotifications = false;
            visualAnnotations.LinkReplies();
            visualFields = new PdfVisualFieldCollection(this, page.Fields, visualAnnotations);
        }

        /// <summary>
        /// Gets the underlying page.
        /// </summary>
        public PdfPage Page
        {
            get { return page; }
        }

        /// <summary>
        /// Gets or sets the page rotation in degrees. Setting it tells the document, when the page is
        /// in one, that the page's layout changed, so the views lay the pages out and redraw it.
        /// </summary>
        public int Rotation
        {
            get { return page.Rotation; }
            set
            {
                page.Rotation = value;
                if (document != null)
                {
                    document.ProcessDocumentChange(new PageChange(DocumentChangeType.PageSizeChanged, this, document.Pages.IndexOf(this)), null);
                }
            }
        }

        /// <summary>
        /// Gets the visual annotations of this page.
        /// </summary>
        public PdfVisualAnnotationCollection VisualAnnotations
        {
            get { return visualAnnotations; }
        }

        /// <summary>
        /// Gets the visual form fields of this page.
        /// </summary>
        public PdfVisualFieldCollection VisualFields
        {
            get { return visualFields; }
        }

        /// <summary>
        /// The document the page belongs to; set and cleared by <see cref="PdfVisualPageCollection"/>.
        /// </summary>
        internal PdfVisualDocument Document
        {
            get { return document; }
            set { document = value; }
        }

        /// <summary>
        /// The sequence number the document gave the page when it was inserted.
        /// </summary>
        internal int SequenceNumber
        {
            get { return sequenceNumber; }
            set { sequenceNumber = value; }
        }
    }
}
