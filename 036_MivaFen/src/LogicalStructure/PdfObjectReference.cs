namespace MivaFen.LogicalStructure
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    /// <summary>
    /// You can include objects from non-PDF language environments in a logical structure hierarchy by
    /// accessing them as objects within the PDF file.A structure element can represent either a
    /// graphical object as a whole or a run of text within such an object: the object reference is
    /// used to incorporate the object into the logical structure hierarchy.
    /// </summary>
    public class PdfObjectReference : IPdfStructureElementContent
    {
        /// <summary>
        /// The Type entry OBJR is written only by the public constructor; a dictionary read from a
        /// file is used as it is.
        /// </summary>
        private PdfCosDictionary dictionary;

        private PdfPage page;

        /// <summary>
        /// Creates a new instance of <see cref="PdfObjectReference"/> class.
        /// </summary>
        public PdfObjectReference()
        {
            dictionary = new PdfCosDictionaryContainer();

            dictionary[PdfNames.Type] = PdfNames.OBJR;
        }

        /// <summary>
        /// Page is not resolved from the Pg entry here, so Page reads null for references loaded
        /// from a file until it is set.
        /// </summary>
        internal PdfObjectReference(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// Gets a value that represent this content item in PDF objects structure.
        /// </summary>
        public PdfCosObject CosContent
        {
            get { return dictionary; }
        }

        /// <summary>
        /// Gets or sets the page.
        /// </summary>
        public PdfPage Page
        {
            get
            {
                return page;
            }
            set
            {
                page = value;

                dictionary[PdfNames.Pg] = value == null ? null : value.CosDictionary;
            }
        }

        /// <summary>
        /// Gets or sets the content stream.
        /// </summary>
        public PdfCosDictionaryContainer Stream
        {
            get
            {
                // The getter returns null when Obj is missing or holds an object that is not a
                // PdfCosDictionaryContainer.
                return dictionary[PdfNames.Obj] as PdfCosDictionaryContainer;
            }
            set
            {
                dictionary[PdfNames.Obj] = value;
            }
        }
    }
}
