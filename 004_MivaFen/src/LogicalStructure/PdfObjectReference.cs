using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents object that refers to content in the structural hierarchy.
    /// </summary>
    public class PdfObjectReference : IPdfStructureElementContent
    {
        PdfCosDictionary dictionary;
        PdfPage page;

        // For creating...
        /// <summary>
        /// Initializes a new instance of <see cref="PdfObjectReference"/> class.
        /// </summary>
        public PdfObjectReference()
        {
            this.dictionary = new PdfCosDictionaryContainer();
            // Type OBJR identifies this dictionary as an object reference rather than a
            // marked-content reference.
            this.dictionary[PdfNames.Type] = PdfNames.OBJR;
        }

        // For parsing.
        internal PdfObjectReference(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// Gets cos content of this <see cref="PdfObjectReference"/>.
        /// </summary>
        public PdfCosObject CosContent
        {
            get
            {
                return this.dictionary;
            }
        }

        /// <summary>
        /// Gets or sets page containing this object.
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
        /// Gets or sets object referenced by this <see cref="PdfObjectReference"/>.
        /// </summary>
        public PdfCosDictionaryContainer Stream
        {
            get
            {
                // Returns null when Obj is absent or is not a PdfCosDictionaryContainer.
                return this.dictionary[PdfNames.Obj] as PdfCosDictionaryContainer;
            }
            set
            {
                // A null value is written through as null under Obj.
                this.dictionary[PdfNames.Obj] = value;
            }
        }
    }
}
