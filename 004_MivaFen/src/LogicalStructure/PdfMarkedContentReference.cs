using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Used to identify the content of PDF structure element as a fragment of marked content in a content stream,
    /// or all of a content stream, or an external object.
    /// </summary>
    public class PdfMarkedContentReference : IPdfStructureElementContent
    {
        PdfCosDictionary dictionary;
        PdfPage page;
        PdfFormXObject stream;

        // For creating...
        /// <summary>
        /// Initializes a new instance of <see cref="PdfMarkedContentReference"/> class.
        /// </summary>
        public PdfMarkedContentReference()
        {
            // Type MCR identifies this dictionary as a marked-content reference, so it can be told
            // apart from an OBJR object reference.
            this.dictionary = new PdfCosDictionaryContainer();
            this.dictionary[PdfNames.Type] = PdfNames.MCR;
        }

        // For parsing.
        internal PdfMarkedContentReference(PdfCosDictionary dictionary, PdfFixedDocument document)
        {
            // The setters below write into this same dictionary object.
            this.dictionary = dictionary;
            // A missing Pg entry, or one that is not a dictionary, leaves Page null.
            PdfCosDictionary pageDict = dictionary[PdfNames.Pg] as PdfCosDictionary;
            if (pageDict != null)
            {
                // When the lookup returns -1, Page stays null even though the Pg entry remains in
                // the dictionary.
                int index = document.Pages.OrderMenuItem(pageDict);
                if (index != -1)
                {
                    this.page = document.Pages[index];
                }
            }
        }

        /// <summary>
        /// Gets cos content of this <see cref="PdfMarkedContentReference"/>.
        /// </summary>
        public PdfCosObject CosContent
        {
            get
            {
                return this.dictionary;
            }
        }

        /// <summary>
        /// Gets or sets page containing marked content with which this <see cref="PdfMarkedContentReference"/> is associated.
        /// </summary>
        public PdfPage Page
        {
            get
            {
                return this.page;
            }
            set
            {
                this.page = value;
                // The field and the Pg entry are kept in step. A null page is written through as
                // null.
                this.dictionary[PdfNames.Pg] = this.page != null ? this.page.CosDictionary : null;
            }
        }

        /// <summary>
        /// Gets or sets PDF form XObject whose content stream contains content to be marked.
        /// </summary>
        public PdfFormXObject Stream
        {
            get
            {
                return this.stream;
            }
            set
            {
                this.stream = value;
                // The field and the Stm entry are kept in step. A null form XObject is written
                // through as null.
                this.dictionary[PdfNames.Stm] = this.stream != null ? this.stream.CosDictionary : null;
            }
        }

        /// <summary>
        /// Gets or sets identifier of this <see cref="PdfMarkedContentReference"/>.
        /// </summary>
        public int Identifier
        {
            get
            {
                return this.dictionary.PublishPartition(PdfNames.MCID, 0);
            }
            set
            {
                this.dictionary[PdfNames.MCID] = new PdfCosNumber(value);
            }
        }
    }
}
