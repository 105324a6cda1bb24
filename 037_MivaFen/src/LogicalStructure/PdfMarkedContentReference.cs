using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents structure element content in marked-content reference form.
    /// </summary>
    public class PdfMarkedContentReference : IPdfStructureElementContent
    {
        private PdfCosDictionary dictionary;
        private PdfPage pg;
        private PdfFormXObject stm;
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfMarkedContentReference"/> class.
        /// </summary>
        public PdfMarkedContentReference()
        {
            // The public constructor makes a container dictionary, so an MCR built here can be
            // written out as its own object; the /Type entry marks it as a marked-content
            // reference.
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames.MCR;
        }

        internal PdfMarkedContentReference(PdfCosDictionary _dictionary, PdfFixedDocument document)
        {
            dictionary = _dictionary;
            // Pg is optional; when it is absent or is not a dictionary, Page stays null.
            PdfCosDictionary page = _dictionary[PdfNames.Pg] as PdfCosDictionary;
            if (page != null)
            {
                // Only a page already in this document's page tree is linked; an unknown page
                // dictionary gives -1 and Page stays null, while the raw Pg entry is kept in the
                // dictionary.
                int pageindex = document.Pages.GetPageIndex(page);
                if (pageindex != -1)
                {
                    pg = document.Pages[pageindex];
                }
            }
        }

        /// <summary>
        /// Gets CosObject content reference.
        /// </summary>
        /// <value>A CosObject content reference.</value>
        public PdfCosObject CosContent
        {
            get
            {
                return dictionary;
            }
        }

        /// <summary>
        /// Gets or sets the page object associated with this MCR.
        /// </summary>
        /// <value>The page object associated with this MCR.</value>
        public PdfPage Page
        {
            get { return pg; }
            set
            {
                pg = value;
                // Clearing Page removes Pg from the dictionary, so the field and the dictionary
                // entry stay in step.
                dictionary[PdfNames.Pg] = pg != null ? pg.CosDictionary : null;
            }
        }

        /// <summary>
        /// Gets or sets the content stream object for form xobject content.
        /// </summary>
        /// <value>The stream object containing content of the marked-content sequence.</value>
        public PdfFormXObject Stream
        {
            get { return stm; }
            set
            {
                stm = value;
                // Stm is set only for content inside a form XObject; null clears the entry.
                dictionary[PdfNames.Stm] = stm != null ? stm.CosDictionary : null;
            }
        }

        /// <summary>
        /// Gets or sets marked content identifier.
        /// </summary>
        /// <value>The marked content identifier.</value>
        public int Identifier
        {
            get
            {
                // A missing MCID reads as 0, which is also a valid identifier, so absence and zero
                // look the same here.
                return dictionary.GetKeyValueAsInt(PdfNames.MCID, 0);
            }
            set
            {
                dictionary[PdfNames.MCID] = new PdfCosNumber(value);
            }
        }
    }
}
