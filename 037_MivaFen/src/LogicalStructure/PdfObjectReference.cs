using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents structure element content in object reference form.
    /// </summary>
    public class PdfObjectReference : IPdfStructureElementContent
    {
        private PdfCosDictionary dictionary;
        private PdfPage pg;
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfObjectReference"/> class.
        /// </summary>
        public PdfObjectReference()
        {
            // The public constructor creates a container dictionary typed as an object reference.
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames.OBJR;
        }

        /// <summary>
        /// No Pg lookup is done here, so Page starts null even when the dictionary holds a Pg
        /// entry.
        /// </summary>
        internal PdfObjectReference(PdfCosDictionary _dictionary)
        {
            dictionary = _dictionary;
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
        /// Gets or sets the page object associated with this OBJR.
        /// </summary>
        /// <value>The page object associated with this OBJR.</value>
        public PdfPage Page
        {
            get { return pg; }
            set
            {
                pg = value;
                // Assigning null removes the Pg entry.
                dictionary[PdfNames.Pg] = pg != null ? pg.CosDictionary : null;
            }
        }

        /// <summary>
        /// Gets or sets the content stream object.
        /// </summary>
        /// <value>The PDF content stream object dictionary.</value>
        public PdfCosDictionaryContainer Stream
        {
            // Returns null when Obj is missing or is not a container dictionary.
            get { return dictionary[PdfNames.Obj] as PdfCosDictionaryContainer; }
            set { dictionary[PdfNames.Obj] = value; }
        }
    }
}
