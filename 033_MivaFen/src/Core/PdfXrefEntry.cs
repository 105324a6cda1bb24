using System;

using MivaFen.Uwp;
using MivaFen.Core.Cos;

namespace MivaFen.Core
{
    /// <summary>
    /// Represents an entry in cross reference table.
    /// </summary>
    public class PdfXrefEntry
    {
        /// <summary>
        /// Offset, generation and type are fixed at construction; only the referenced object can
        /// change later.
        /// </summary>
        private long offset;
        private int generation;
        private char type;
        private PdfCosObject referencedObject;

        /// <summary>
        /// Initializes a new instance of the PdfXrefEntry class.
        /// </summary>
        /// <param name="offset">The offset of object in file.</param>
        /// <param name="generation">The generation of object in file.</param>
        /// <param name="type">The type of object in file (n or f).</param>
        public PdfXrefEntry(long offset, int generation, char type)
        {
            this.offset = offset;
            this.generation = generation;
            this.type = type;
        }

        /// <summary>
        /// Initializes a new instance of the PdfXrefEntry class as copy of given entry.
        /// </summary>
        /// <param name="source">The entry to copy.</param>
        public PdfXrefEntry(PdfXrefEntry source)
        {
            this.offset = source.offset;
            this.generation = source.generation;
            this.type = source.type;
            // The referenced object is shared with the source entry, not duplicated.
            this.referencedObject = source.ReferencedObject;
        }

        /// <summary>
        /// Gets the object offset in file.
        /// </summary>
        public long Offset
        {
            get
            {
                return this.offset;
            }
        }

        /// <summary>
        /// Gets object generation in file.
        /// </summary>
        public int Generation
        {
            get
            {
                return this.generation;
            }
        }

        /// <summary>
        /// Gets object type in file.
        /// </summary>
        public char Type
        {
            get
            {
                return this.type;
            }
        }

        /// <summary>
        /// Gets or sets referenced object.
        /// </summary>
        public PdfCosObject ReferencedObject
        {
            get
            {
                return this.referencedObject;
            }
            set
            {
                this.referencedObject = value;
            }
        }			
    }
}
