namespace MivaFen.LogicalStructure
{
    using System;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;

    /// <summary>
    /// Represent element of structure with content in marked content sequence.
    /// </summary>
    public class PdfMarkedContentReference : IPdfStructureElementContent
    {
        /// <summary>
        /// Page and stream are cached objects; their setters also write the Pg and Stm entries, so
        /// both stay in step.
        /// </summary>
        private PdfCosDictionary dictionary;

        private PdfPage page;

        private PdfFormXObject stream;

        /// <summary>
        /// Creates a new instance of <see cref="PdfMarkedContentReference"/> class.
        /// </summary>
        public PdfMarkedContentReference()
        {
            dictionary = new PdfCosDictionaryContainer();

            dictionary[PdfNames.Type] = PdfNames.MCR;
        }

        /// <summary>
        /// Resolves the Pg entry to a page of the given document. If it is missing or not found,
        /// Page stays null while the Pg entry is kept.
        /// </summary>
        internal PdfMarkedContentReference(PdfCosDictionary dictionary, PdfFixedDocument document)
        {
            this.dictionary = dictionary;
            var pageDictionary = dictionary[PdfNames.Pg] as PdfCosDictionary;
            if (pageDictionary != null)
            {
                // IndexOf returns -1 when the dictionary is not one of the document's pages.
                var pageIndex = document.Pages.IndexOf(pageDictionary);
                if (pageIndex != -1)
                {
                    this.page = document.Pages[pageIndex];
                }
            }
        }

        /// <summary>
        /// Gets a value that represent this content item in PDF objects structure.
        /// </summary>
        public PdfCosObject CosContent
        {
            get { return dictionary; }
        }

        /// <summary>
        /// Gets or sets the page associated with this content.
        /// </summary>
        public PdfPage Page
        {
            get { return page; }
            set
            {
                page = value;

                // Assigning null clears the Pg entry as well as the cached page.
                dictionary[PdfNames.Pg] = value == null ? null : value.CosDictionary;
            }
        }

        /// <summary>
        /// Gets or sets the content stream.
        /// </summary>
        public PdfFormXObject Stream
        {
            get { return stream; }
            set
            {
                stream = value;

                dictionary[PdfNames.Stm] = value == null ? null : value.CosDictionary;
            }
        }

        /// <summary>
        /// Gets or sets the marked content sequence identifier.
        /// </summary>
        public int Identifier
        {
            get
            {
                // A missing or non-integer MCID reads as 0, the same as a real identifier of 0.
                return dictionary.GetKeyValueAsInt(PdfNames.MCID, 0);
            }
            set
            {
                dictionary[PdfNames.MCID] = new PdfCosNumber((double)value);
            }
        }
    }
}
